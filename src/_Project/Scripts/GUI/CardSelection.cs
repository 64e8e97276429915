// Namespace that MenuLayer imports and that holds nothing it uses.
namespace CardSelection.Controller { }

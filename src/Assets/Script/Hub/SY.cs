// Namespace that the Hub controllers import and that holds nothing they use.
namespace SY { }

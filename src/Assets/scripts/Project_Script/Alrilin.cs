// Namespaces that the prefab scripts import and that hold nothing they use.
namespace Alrilin.Model { }
namespace Alrilin.Util { }

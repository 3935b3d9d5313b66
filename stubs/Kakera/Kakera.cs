// Stands in for the Kakera image picker plugin: only its namespace, which InitGame.cs imports.
namespace Kakera
{
	internal static class NamespaceOnly { }
}

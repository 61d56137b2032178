// Some of the game's files import these namespaces (using Custom; using UI;
// using Talmenix.ScriptablesNS;) and use nothing from them. A namespace exists only once it holds
// a type, so each holds one internal marker type and nothing else.

namespace Custom
{
    internal static class NamespaceMarker
    {
    }
}

namespace UI
{
    internal static class NamespaceMarker
    {
    }
}

namespace Talmenix.ScriptablesNS
{
    internal static class NamespaceMarker
    {
    }
}

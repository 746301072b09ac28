// Stand-in for namespaces the game's files import but use no type of: one placeholder type each so the usings compile.
namespace JsonFx.Json
{
	internal static class NamespaceMarker
	{
	}
}

namespace Ionic.Zip
{
	internal static class NamespaceMarker
	{
	}
}

namespace Raven.Quests
{
	internal static class NamespaceMarker
	{
	}
}

namespace Assets.IndieStoneGames.AdvancedTooltips
{
	internal static class NamespaceMarker
	{
	}
}

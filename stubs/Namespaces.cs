// Stand-in placeholders for namespaces the game only names in `using` lines (PlayMaker, HOTween, ImportSettings, RObjects); nothing in them is used.
namespace HutongGames.PlayMaker { internal static class Placeholder { } }
namespace Holoville.HOTween { internal static class Placeholder { } }
namespace ImportSettings.Extensions { internal static class Placeholder { } }
namespace RObjects { internal static class Placeholder { } }

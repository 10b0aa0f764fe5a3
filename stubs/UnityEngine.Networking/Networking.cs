// Stand-in for Unity's UnityEngine.Networking: src only imports the namespace (GetTimeFromNICT); the HTTP work is UniRx's ObservableWWW.
namespace UnityEngine.Networking
{
	internal static class Unused { }
}

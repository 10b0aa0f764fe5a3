/*
 * Numbers scene stages in sequence, from PreLoad as zero to Hidden as four.
 */
namespace UnityGame.App.Manager
{

    public enum SceneEvent : int
	{
		PreLoad = 0,
		Loaded,
        Showed,
		Hide,
        Hidden,
	}

}

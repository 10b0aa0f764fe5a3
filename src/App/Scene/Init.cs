/*
 * Boot scene that allows only single touch and turns off Unity logging. It then starts the
 * analytics and attribution SDKs before loading the scene at build index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UnityGame.App.Scene
{
    public class Init : MonoBehaviour
    {
        private void Awake()
        {
            // タッチを1点のみにしておく
            Input.multiTouchEnabled = false;
            // ログを非表示に
            Debug.unityLogger.logEnabled = false;
        }

        private void Start()
        {
            SetupSdk();
            // The SDKs are set up first so that they are running before the next scene loads.
            SceneManager.LoadScene(1);
        }

        private void SetupSdk()
        {
            IgaworksUnityAOS.IgaworksUnityPluginAOS.InitPlugin();

            IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.startApplication();

            // 세션 카운트
            IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.startSession();

            // テンジン
            var tenjin = Tenjin.getInstance("YOUR_TENJIN_API_KEY");
            tenjin.Connect();
        }
    }
}

/*
 * Creates the HUD prefab under itself in Awake so that, by Start, the Hud/Gauge object exists for
 * a DrawGauge to be attached to.
 */
using UnityEngine;

namespace UnityGame.App.Game.Presenter
{
    public class Hud : MonoBehaviour
    {
        [SerializeField] GameObject _Prefab;

        void Awake()
        {
            Instantiate(_Prefab, transform);
        }

        void Start()
        {
            GameObject.FindWithTag("Hud/Gauge").AddComponent<DrawGauge>();
        }
    }
}

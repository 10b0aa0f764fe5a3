/*
 * Acts as the central stage object. Start loads the stage's DataStageConfig from Resources, adds
 * the tutorial prefab when the data asks for it, and arms a one-shot stream that calls
 * IGimmick.Start on every child gimmick at the first OnGimmickStart. It also holds the game status
 * and the remaining draw-length rate as reactive properties that presenters and gimmicks subscribe
 * to.
 */
using System;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityGame.Data;

namespace UnityGame.App.Game
{
    public class Stage : MonoBehaviour
    {
        [SerializeField] GameObject _PrefabTutorial;

        Subject<Unit> _GimmickStream = new Subject<Unit>();
        ReactiveProperty<Define.GameStatus> _GameStatusStream;

        float _DrawLength;
        ReactiveProperty<float> _DrawLengthRate = new ReactiveProperty<float>(1.0f);

        public bool IsTutorial { get; set; }

        public DataStageConfig Data { get; private set; }

        void Start()
        {
            // Later OnGimmickStart calls are ignored, so each gimmick starts once.
            bool isStart = false;

            _GimmickStream
                .Where(_ => !isStart)
                .Subscribe(_ =>
                {
                    isStart = true;

                    GetComponentsInChildren<Gimmick.IGimmick>().ToList()
                        .ForEach(x => x.Start());
                });

            var no = GetComponentInParent<UnityGame.App.Scene.Game>().StageNo;

            // Stage number 3 loads the asset "Stage3", and if none exists an empty config is used.
            Data = Resources.Load<DataStageConfig>($"Stage{no}") ?? new DataStageConfig();

            if (Data.IsTutorial)
            {
                Instantiate(_PrefabTutorial);
            }
        }

        public void OnGimmickStart()
        {
            _GimmickStream?.OnNext(Unit.Default);
        }

        public void SetGameStatus(Define.GameStatus status) => _GameStatusStream.Value = status;

        public IObservable<Define.GameStatus> OnGameStatusObservable() => _GameStatusStream ?? (_GameStatusStream = new ReactiveProperty<Define.GameStatus>());

        public float AddDrawLength(float x)
        {
            _DrawLength += x;
            // The rate falls from 1 to 0 as drawing reaches three times the best length: with
            // BestLength 10, 15 units gives 0.5 and 30 or more gives 0.
            _DrawLengthRate.Value = 1.0f - Mathf.Min(1.0f, _DrawLength / (Data.BestLength * 3));

            return _DrawLengthRate.Value;
        }

        public IObservable<float> OnDrawLengthRateObservable() => _DrawLengthRate ?? (_DrawLengthRate = new ReactiveProperty<float>());

        public static Stage Instance
        {
            get => GameObject.FindWithTag("Stage").GetComponent<Stage>();
        }
    }
}

/*
 * Builds the stage select list by creating one thumbnail prefab under _Content for each entry in
 * _DataStage.Order. Each thumbnail gets its stage number and list position.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityGame.App.Presenter;
using UnityGame.App.Manager;
using UnityGame.Data;
using UnityGame.Core;
using System.Linq;

namespace UnityGame.App.Scene
{
    /// <summary>
    /// セレクトシーン
    /// </summary>
    public class Select : Base
    {
        [SerializeField]
        private DataStage _DataStage = default;
        [SerializeField]
        private GameObject _PrefabSelectItem = default;
        [SerializeField]
        private Transform _Content = default;

        private void Start()
        {
            _DataStage.Order.ToList().ForEach(x =>
            {
                var stageIndex = _DataStage.Order.IndexOf(x);

                //表示オブジェクト生成
                var obj = Instantiate(_PrefabSelectItem, _Content);
                var thumbnail = obj.GetComponent<StageThumbnail>();
                // These values are set right after Instantiate and before the thumbnail's Start
                // runs, so the thumbnail reads them when it builds its display.
                thumbnail.StageNo = x.StageNo;
                thumbnail.StageIndex = stageIndex;
            });
        }
    }
}

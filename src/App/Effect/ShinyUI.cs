using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;

namespace UnityGame.App.Effect
{
    /// <summary>
    /// キラッと光るエフェクト
    /// </summary>
    public class ShinyUI : BaseMeshEffect
    {
        #region Properties
        [SerializeField]
        [Range(0, 360)]
        private float _Rotation = 0;

        [SerializeField]
        private float _Speed = 1;

        [SerializeField]
        private float _Interval = 1;

        [SerializeField]
        [Range(0, 1)]
        private float _Width = 0.15f;

        [SerializeField]
        [Range(0.01f, 1)]
        private float _Softness = 1;

        [SerializeField]
        [Range(0, 1)]
        private float _Brightness = 1;

        [SerializeField]
        [Range(0, 1)]
        private float _Highlight = 1;

        private float _Timer = 0;
        #endregion

        // 起動.
        protected override void Start()
        {
            base.Start();

            // 毎フレーム更新.
            this.UpdateAsObservable()
                .Subscribe(_ => 
                {
                    // The timer wraps over _Interval + 1, so one cycle lasts (_Interval + 1) /
                    // _Speed seconds; e.g. with _Interval 1 and _Speed 1 it is 2 s. Only the first
                    // unit is passed to the shader, because ModifyMesh clamps it to 0..1, so the
                    // remaining _Interval is a pause between flashes.
                    _Timer = Mathf.Repeat(_Timer + Time.deltaTime * _Speed, _Interval + 1);

                    // Forces ModifyMesh to run again each frame so the new timer value reaches the
                    // vertices.
                    graphic.SetVerticesDirty();
                });
        }
        
        // メッシュ更新.
        public override void ModifyMesh(VertexHelper vh)
        {
            Rect rt = graphic.rectTransform.rect;
            UIVertex vertex = new UIVertex();

            // Maps local positions into a unit square centred at 0.5, rotated by _Rotation; a
            // zero-sized rect divides by zero here.
            Matrix4x4 transform = Matrix4x4.TRS(
                new Vector3(0.5f, 0.5f, 0),
                Quaternion.Euler(0, 0, _Rotation),
                new Vector3(1 / rt.width, 1 / rt.height, 1));

            for (int i = 0; i < vh.currentVertCount; i++)
            {
                vh.PopulateUIVertex(ref vertex, i);
                Vector2 uv = transform * new Vector4(vertex.position.x, vertex.position.y, vertex.position.z, 1);
                // Position across the rotated shine axis, clamped to 0..1, is packed with the
                // shape parameters into the second UV channel for the shader.
                vertex.uv1.x = Shiny.PackToFloat(Mathf.Clamp01(uv.y), _Softness, _Width, _Brightness);
                vertex.uv1.y = Shiny.PackToFloat(Mathf.Clamp01(_Timer), _Highlight);
                vh.SetUIVertex(vertex, i);
            }
        }
    }
}

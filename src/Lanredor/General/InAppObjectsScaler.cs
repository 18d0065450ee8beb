/*
 * Resizes grid cells each time the object is enabled, so about 3.4 cells fill the parent's width
 * after three spacings and the padding; cell height is kept.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Lanredor.General
{
    public class InAppObjectsScaler : MonoBehaviour
    {
        [SerializeField]
        private GridLayoutGroup gridLayout;
        [SerializeField]
        private RectTransform rectTransformInParent;

        private void OnEnable()
        {
            gridLayout.cellSize = new Vector2(((rectTransformInParent.rect.width - gridLayout.spacing.x * 3) - gridLayout.padding.left - gridLayout.padding.right) / 3.4f, gridLayout.cellSize.y);
        }
    }
}

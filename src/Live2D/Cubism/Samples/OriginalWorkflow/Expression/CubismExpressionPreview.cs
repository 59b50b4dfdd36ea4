using Live2D.Cubism.Core;
using Live2D.Cubism.Framework.Expression;
using UnityEngine;


namespace Live2D.Cubism.Samples.OriginalWorkflow.Expression
{
    /// <summary>
    /// Preview for expressions.
    /// </summary>
    public class CubismExpressionPreview : MonoBehaviour
    {

        /// <summary>
        /// The expression controller.
        /// </summary>
        private CubismExpressionController _expressionController;


        #region Unity Event Handling

        /// <summary>
        /// Called by Unity. Gets the needed components.
        /// </summary>
        private void Start()
        {
            CubismModel model = this.FindCubismModel();
            // The controller is null if the model has no CubismExpressionController, and
            // ChangeExpression then does nothing.
            _expressionController = model.GetComponent<CubismExpressionController>();
        }

        #endregion


        /// <summary>
        /// Changes the current expression to the expression at the given index.
        /// 
        /// This method is mainly used for text based selection.
        /// </summary>
        /// <param name="expressionIndex">Index of the expression.</param>
        public void ChangeExpression(int expressionIndex)
        {
            if (_expressionController != null)
            {
                // No range check here. The index refers to the controller's own expression list.
                _expressionController.CurrentExpressionIndex = expressionIndex;
            }
        }
    }
}

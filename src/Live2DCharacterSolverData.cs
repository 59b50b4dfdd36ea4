using System.Collections.Generic;
using UnityEngine;
using Live2D.Cubism.Framework;
using Live2D.Cubism.Core;
using System;

/// <summary>
/// Per-character data for Live2DCharacterSolver. Template indices are what ApplyTemplate and
/// TakeSnapshot take.
/// </summary>
[CreateAssetMenu(fileName = "Live2DCharacterSolverData", menuName = "Config/Live2DCharacterSolverData", order = 1)]
public class Live2DCharacterSolverData : ScriptableObject {
    #region fields
    /// <summary>
    /// Holds data about poosible combinations of visible parts of live2d character.
    /// </summary>
    [Serializable]
    public class PartsTemplate {
        public string name;
        /// <summary>
        /// Part names must match CubismPart names exactly, because the lookup is ordinal.
        /// </summary>
        public List<string> parts;
    }
    public List<PartsTemplate> templates;

    public RuntimeAnimatorController animController;
    public Vector4 offsetScale;
    #endregion
}

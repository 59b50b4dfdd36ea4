/*
 * Asset that remembers the diagnostics window's selected dialogue graph name and selected message
 * signature.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "DiagnosticsSave", menuName = "Config/DiagnosticsSave", order = 1)]
public class DiagnosticsSave : ScriptableObject
{
    public string currentlySelectedLevel;

    public string currentlySelectedSignature;
}

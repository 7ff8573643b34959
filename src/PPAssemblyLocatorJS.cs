/*
 * Declares an empty MonoBehaviour component with no fields or methods.
 */
using UnityEngine;

[System.Serializable]
public class PPAssemblyLocatorJS : MonoBehaviour {}

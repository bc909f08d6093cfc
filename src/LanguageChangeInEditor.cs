/*
 * Stores a language code set in the inspector; it has no behaviour of its own.
 */
using UnityEngine;

public class LanguageChangeInEditor : MonoBehaviour
{
    public string languageCode;
}

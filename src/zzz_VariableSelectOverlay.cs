/*
 * An empty subclass of HandleEditorOverlay that adds no behaviour.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class zzz_VariableSelectOverlay : HandleEditorOverlay
{
}

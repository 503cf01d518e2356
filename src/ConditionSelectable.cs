/*
 * Empty component whose only effect is to require a Button on the same object.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ConditionSelectable : MonoBehaviour
{

}

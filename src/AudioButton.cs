/*
 * Plays the "buttonclick" sound at half volume whenever the Button on the same object is clicked.
 * The listener is added on enable and removed on disable, so re-enabling the object does not add
 * it twice.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
[DisallowMultipleComponent]
public class AudioButton : MonoBehaviour
{
    private Button button;

    private void Awake()
    {
        button = GetComponent<Button>();
    }

    private void OnEnable()
    {
        if(button != null)
        {
            button.onClick.AddListener(DoClick);
        }
    }

    private void OnDisable()
    {
        if(button != null)
        {
          button.onClick.RemoveListener(DoClick);
        }
    }

    private void DoClick()
    {
        AudioManager.instance.PlayOneShotById("buttonclick", 0.5f);
    }
}

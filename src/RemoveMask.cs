/*
 * Edit-time helper: ticking updateMasks makes Update, which runs in edit mode, remove RectMask2D
 * from the text area under a direct child named "MainInput". It then makes sure MainInput has a
 * Mask that shows its graphic, clears the flag and destroys this component. Only direct children
 * are searched at each level.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class RemoveMask : MonoBehaviour
{
    public bool updateMasks;

    [ExecuteInEditMode]
    void Remove()
    {
        Transform self = transform;
        Transform input = null;

        //find MainInput
        foreach (Transform child in self)
        {
            if(child.gameObject.name == "MainInput")
            {
                input = child;
                Debug.Log("found MainInput");
                break;
            }
        }

        // When no MainInput child exists, nothing changes, but Update still removes this
        // component.
        if (input)
        {
            //strip TextArea from masking RectMask2D
            foreach (Transform child in input.gameObject.transform)
            {
                // Three spellings of the text area name are accepted, including one with a
                // trailing space.
                if (child.gameObject.name == "Text Area " || child.gameObject.name == "Text Area" || child.gameObject.name == "TextArea")
                {
                    Debug.Log("found TextArea");
                    if (child.gameObject.GetComponent<RectMask2D>())
                    {
                        DestroyImmediate(child.gameObject.GetComponent<RectMask2D>());
                        Debug.Log("removed RectMask2D");
                    }
                }
            }

            //add Mask to MainInput
            if (!input.gameObject.GetComponent<Mask>())
            {
                input.gameObject.AddComponent<Mask>();
                Debug.Log("adding Mask");
            }
            else
            {
                Debug.Log("Component already has a Mask!");
            }

            input.gameObject.GetComponent<Mask>().showMaskGraphic = true;
        }
    }

	[ExecuteInEditMode]
    private void Update()
    {
        if (updateMasks)
        {
            Remove();
            updateMasks = false;
            // The component removes itself, so the change runs once per time it is added.
            DestroyImmediate(gameObject.GetComponent<RemoveMask>());
        }
    }
}

/*
 * Shows selection by swapping the renderer's shared material between the selected and default
 * materials.
 */
using UnityEngine;

public class CountryRender : MonoBehaviour
{
    public Material defaultMat;
    public Material selectedMat;

    public void Select()
    {
        GetComponent<Renderer>().sharedMaterial = selectedMat;
    }

    public void Unselect()
    {
        GetComponent<Renderer>().sharedMaterial = defaultMat;
    }
}

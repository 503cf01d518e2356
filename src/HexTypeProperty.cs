/*
 * A text property that runs TextProperty's Init first and then replaces the type tag with HexType.
 */
using UnityEngine;

public class HexTypeProperty : TextProperty
{
    public HexTypeProperty() { }

    public override void Init()
    {
        base.Init();
        type = Type.HexType;
    }
}

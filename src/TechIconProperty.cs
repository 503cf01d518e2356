/*
 * A text property that carries a Tech reference. Its Init runs TextProperty's Init and then sets
 * the TechIcon type tag.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TechIconProperty : TextProperty
{
    public Tech tech;

    public TechIconProperty() { }

    public override void Init()
    {
        base.Init();
        type = Type.TechIcon;
    }
}

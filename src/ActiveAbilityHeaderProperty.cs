/*
 * Marks a label property as the active ability header by setting only its type tag on Init.
 */
using UnityEngine;

public class ActiveAbilityHeaderProperty : LabelProperty
{
    public ActiveAbilityHeaderProperty() { }

    public override void Init()
    {
        type = Type.ActiveAbilityHeader;
    }
}

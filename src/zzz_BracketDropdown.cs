/*
 * An empty subclass of GreyOutButton that adds no behaviour.
 */
using UnityEngine;
using Handle = System.Tuple<UnityEngine.Transform, UnityEngine.Transform>;

public class zzz_BracketDropdown : GreyOutButton
{
}

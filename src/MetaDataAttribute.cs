/*
 * Empty marker attribute that may be applied to fields and properties.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
public class MetaDataAttribute : Attribute
{
}

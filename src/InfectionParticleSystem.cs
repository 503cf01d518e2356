/*
 * Declares a class that has no fields, methods or state of its own.
 */
using UnityEngine;

public class InfectionParticleSystem
{
}

/*
 * Empty class with no fields, methods or base type beyond object.
 */
using UnityEngine;

public class VolumetricLightEffect 
{
}

/*
 * Value kinds a property-list entry can hold, from strings to nested dictionaries.
 */
using System.Collections.Generic;
using UnityEngine;

public enum ISD_PlistValueTypes { String = 0, Integer = 1, Float = 2, Boolean = 3, Array = 4, Dictionary = 5 }

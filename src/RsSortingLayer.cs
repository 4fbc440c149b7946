/*
 * Holds sorting layer names as strings; they are mutable static fields rather than constants.
 */
using UnityEngine;

public static class RsSortingLayer
{
    public static string Default = "Default";
    public static string Background = "Background";
    public static string CarpetShadow = "CarpetShadow";
    public static string Carpet = "Carpet";
    public static string Shadow = "Shadow";
    public static string FieldFlat = "FieldFlat";
    public static string Field = "Field";
    public static string FieldOver = "FieldOver";
    public static string Balloon = "Balloon";
    public static string UI = "UI";
}

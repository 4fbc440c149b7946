/*
 * Yes/no enum in which Yes is zero and No is one.
 */
using UnityEngine;

public enum ISN_Bool {Yes = 0, No = 1}

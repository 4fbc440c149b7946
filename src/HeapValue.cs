/*
 * Generic interface exposing a value together with a settable byte-array form.
 */
using System;


internal interface HeapValue<ValueType> 
{
	ValueType Value {set; get; }
	byte[] Bytes { set; get; }
}

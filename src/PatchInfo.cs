/*
 * Plain holder of public patch fields with no logic; the constructor sets nothing.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using UnityEngine.Networking;

public class PatchInfo
{
	public string Version;
	public string FileName;
	public string ABMD5;
	public string LzmaMD5;
	public long	lzmaFileSize;
	public float FileSize;
	public PatchInfo()
	{}
}

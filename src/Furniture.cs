using UnityEngine;
using System;

/***
 * 하우징 아이템
 * 가구 - 구조물 형태 (계단, 카펫, 단, 장식품(옷걸이))
 */


[Serializable]
public class Furniture
{
}

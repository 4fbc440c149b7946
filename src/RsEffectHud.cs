/*
 * Serializable settings for spawning a prefab effect onto a UI panel or widget, keeping up to
 * MaxSpawnCount live effects in a ring of slots. Each slot object becomes the owner of the effect
 * spawned into it, so when that effect is despawned its slot drops the reference. Despawn,
 * ForceDespawn, Enable, Disable and CurrentEffectCount all walk the same slot array.
 */
using System;
using UnityEngine;
using PathologicalGames;

[Serializable]
public class RsUIEffectAttachInfo
{
	public RsUISortingOrderSetting.eSettingType SettingType = RsUISortingOrderSetting.eSettingType.Panel_Front;
	public GameObject PrefabObj;
	public RsEffect.eAttachType AttachType = RsEffect.eAttachType.FollowPos_AutoHudScale;
	public UIPanel Panel;
	public UIWidget Widget;
	public Transform AttachTrans;
	public Vector3 Pos = new Vector3(0f, 0f, 0f);
	public Vector3 Angle = new Vector3(0f, 0f, 0f);
	public float Scale = 1f;
	public int SortingOrderValue = 20000;
	public bool SpawnOnlyActive = true;
	public bool DespawnOnlyLoop = false;
	public int MaxSpawnCount = 1;

	protected RsUIEffectSpawnInfo[] mEffectSpawnInfos = new RsUIEffectSpawnInfo[] {};
	protected int NextSpawnIndex = 0;

	public virtual void Spawn()
	{
		if (AttachTrans != null)
		{
			// When there is no AttachTrans, the active check is skipped and the spawn goes ahead.
			if (SpawnOnlyActive == true && AttachTrans.gameObject.activeInHierarchy == false)
				return;
		}

		if (MaxSpawnCount <= 0)
			return;

		// Resizes the slot array when MaxSpawnCount has changed. Existing slots up to the new
		// count are kept, new slots are filled in, and the index restarts at 0. The initial empty
		// array means the first call always takes this path.
		if (mEffectSpawnInfos == null || MaxSpawnCount != mEffectSpawnInfos.Length)
		{
			RsUIEffectSpawnInfo[] oldInfos = mEffectSpawnInfos;

			mEffectSpawnInfos = new RsUIEffectSpawnInfo[MaxSpawnCount];

			if (oldInfos != null)
			{
				for (int i=0; i<MaxSpawnCount; ++i)
				{
					if (i < oldInfos.Length)
						mEffectSpawnInfos[i] = oldInfos[i];
				}
			}

			for (int i=0; i<mEffectSpawnInfos.Length; ++i)
			{
				if (mEffectSpawnInfos[i] == null)
					mEffectSpawnInfos[i] = new RsUIEffectSpawnInfo();
			}

			NextSpawnIndex = 0;
		}

		if (PrefabObj != null)
		{
			// The slot at NextSpawnIndex is reused, so its previous effect is despawned first;
			// with MaxSpawnCount 3, the fourth spawn replaces the first.
			if (mEffectSpawnInfos[NextSpawnIndex].effectCtrl != null)
			{
				RsEffect.DeSpawnEffectCtrl(ref mEffectSpawnInfos[NextSpawnIndex].effectCtrl, DespawnOnlyLoop);
			}

			mEffectSpawnInfos[NextSpawnIndex].effectCtrl = RsEffect.SpawnHud_SortingOrderSetting(
				PrefabObj, Panel, Widget, SettingType, AttachTrans, Pos, Angle, Vector3.one * Scale, false, AttachType, SortingOrderValue);

			if (mEffectSpawnInfos[NextSpawnIndex].effectCtrl != null)
			{
				mEffectSpawnInfos[NextSpawnIndex].effectCtrl.MyOwner = mEffectSpawnInfos[NextSpawnIndex];

				// The index advances only when the spawn succeeded, so a failed spawn retries the
				// same slot next time.
				NextSpawnIndex++;
				if (NextSpawnIndex >= MaxSpawnCount)
					NextSpawnIndex = 0;
			}
		}
	}

	public virtual void Despawn()
	{
		if (mEffectSpawnInfos == null)
			return;

		for (int i=0; i<mEffectSpawnInfos.Length; ++i)
		{
			RsEffect.DeSpawnEffectCtrl(ref mEffectSpawnInfos[i].effectCtrl, DespawnOnlyLoop);
		}
	}

	public virtual void ForceDespawn()
	{
		if (mEffectSpawnInfos == null)
			return;

		for (int i=0; i<mEffectSpawnInfos.Length; ++i)
		{
			// Passes false instead of DespawnOnlyLoop, so the setting Despawn honours is ignored
			// here.
			RsEffect.DeSpawnEffectCtrl(ref mEffectSpawnInfos[i].effectCtrl, false);
		}
	}

	public void Enable()
	{
		if (mEffectSpawnInfos != null)
		{
			for (int i=0; i<mEffectSpawnInfos.Length; ++i)
			{
				if (mEffectSpawnInfos[i].effectCtrl != null)
				{
					mEffectSpawnInfos[i].effectCtrl.gameObject.SetActive(true);
				}
			}
		}
	}

	public void Disable()
	{
		if (mEffectSpawnInfos != null)
		{
			for (int i=0; i<mEffectSpawnInfos.Length; ++i)
			{
				if (mEffectSpawnInfos[i].effectCtrl != null)
				{
					mEffectSpawnInfos[i].effectCtrl.gameObject.SetActive(false);
				}
			}
		}
	}

	public int CurrentEffectCount
	{
		get
		{
			if (mEffectSpawnInfos != null)
			{
				int count = 0;

				for (int i = 0; i < mEffectSpawnInfos.Length; ++i)
				{
					if (mEffectSpawnInfos[i].effectCtrl != null)
					{
						count++;
					}
				}
				return count;
			}

			return 0;
		}
	}
}

public class RsUIEffectSpawnInfo : RsEffectOwner
{
	public RsEffectControl effectCtrl;

	/// <summary>
	/// Clears the slot only when the despawned control is the one held here, so a notice about an
	/// effect this slot already replaced leaves the newer one in place.
	/// </summary>
	public override void OnDespawnedEffect(RsEffectControl ctrl)
	{
		if (effectCtrl == ctrl)
		{
			effectCtrl = null;
		}
	}
}

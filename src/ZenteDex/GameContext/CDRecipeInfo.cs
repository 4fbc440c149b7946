/*
 * Fills a shared recipe display object from three data records. It sets the names and description
 * as strings, the result item as an item slot, and whether the use button shows. The button shows
 * only when every opening condition of the crafting record passes for the current user.
 */
using System;
using UnityEngine;
using EZData;
using ZenteDex.GameData;

namespace ZenteDex.GameContext
{
	public class CDRecipeInfo : Context
	{
		private readonly PropertyBool _privateIsShowUseButtonProperty = new PropertyBool();
		private readonly PropertyString _privateRecipeNameProperty = new PropertyString();
		private readonly PropertyString _privateRecipeDscProperty = new PropertyString();
		private readonly PropertyString _privateGetItemNameProperty = new PropertyString();
		
		static CDRecipeInfo m_instance = null;
		/// <summary>
		/// This field is public and not readonly, so it can be swapped or set to null;
		/// SetRecipeInfo checks for null before filling it.
		/// </summary>
		public CDOutGameItemSlot GetItemInfo = new CDOutGameItemSlot();

		public CDRecipeInfo() : base(){}

		public static CDRecipeInfo Get 
		{ 
			get 
			{
				if(m_instance == null)
				{
					m_instance = new CDRecipeInfo();
				}
				return m_instance;
			}
		}

		#region Property

		//IsShowUseButton
		public PropertyBool IsShowUseButtonProperty { get { return _privateIsShowUseButtonProperty; } }
		public Boolean IsShowUseButton
		{
			get { return this.IsShowUseButtonProperty.GetValue(); }
			set { this.IsShowUseButtonProperty.SetValue(value); }
		}	

		//RecipeName
		public PropertyString RecipeNameProperty { get { return _privateRecipeNameProperty; } }
		public string RecipeName
		{
			get { return this.RecipeNameProperty.GetValue(); }
			set { this.RecipeNameProperty.SetValue(value); }
		}	

		//Recipe Desc
		public PropertyString RecipeDscProperty { get { return _privateRecipeDscProperty; } }
		public string RecipeDsc
		{
			get { return this.RecipeDscProperty.GetValue(); }
			set { this.RecipeDscProperty.SetValue(value); }
		}	

		//Get Item Name
		public PropertyString GetItemNameProperty { get { return _privateGetItemNameProperty; } }
		public string GetItemName
		{
			get { return this.GetItemNameProperty.GetValue(); }
			set { this.GetItemNameProperty.SetValue(value); }
		}	
        #endregion


        /// <summary>
        /// All three arguments must be non-null, since dbcCraftingData and both item records are
        /// dereferenced. OpenValueArray must be at least as long as OpenDataIdArray, because both
        /// are read at the same index.
        /// </summary>
        public void SetRecipeInfo(DBC_ItemData dbcRecipeItemData, DBC_CraftingData dbcCraftingData, DBC_ItemData dbcGetItemData)
        {
            if (this.GetItemInfo != null)
            {
                this.GetItemInfo.InitItemSlot(dbcGetItemData, 1, 0, 0);
            }

            // Starting at true means a recipe with no opening conditions shows the button.
            this.IsShowUseButton = true;
            for (int i = 0; i < dbcCraftingData.OpenDataIdArray.Length; i++)
            {
                // Each pass overwrites the flag, and the break keeps the first failure: conditions
                // that pass, fail, pass give true, then false, and the loop stops there.
                this.IsShowUseButton = RsGlobalUserMgr.Get.MyData.IsOpenCondition(dbcCraftingData.OpenDataIdArray[i], dbcCraftingData.OpenValueArray[i]);
                if (this.IsShowUseButton == false)
                    break;
            }

            this.RecipeName = dbcRecipeItemData.Name;
            this.RecipeDsc = dbcRecipeItemData.Desc;
            this.GetItemName = dbcGetItemData.Name;
        }
    }
}

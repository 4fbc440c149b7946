using UnityEngine;

namespace ZenteDex.GameContext
{
	/// 마켓에 등록된 제품에 대한 정보 Context를 관리하는 Class
	public class CDMarketProductDetail : EZData.Context
	{
		// Constructor--
		/// <summary>
		/// Constructor
		/// </summary>
		public CDMarketProductDetail()
		{
		}
		
		// Static Values
		static CDMarketProductDetail m_instance = null;
		
		/// <summary>
		/// Singleton 구조
		/// </summary>
		static public CDMarketProductDetail Get
		{
			get
			{
				// Lazy singleton; the public constructor still allows extra instances that do not
				// share this one's state.
				if (null == m_instance)
				{
					m_instance = new CDMarketProductDetail();
				}
				return m_instance;
			}
		}
	} 
} // ZenteDex

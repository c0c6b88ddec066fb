/*
 * Process-wide settings reached through a static instance: SetGlobalX stores it and GetGlobalX
 * returns it, or null until something has been stored. It carries the name-order choices read by
 * WSNameGroup.Name, the display card whose field labels the groups' ToText uses, and a country
 * code table. It also holds display flags that default to false and a sort field.
 */
using System.Runtime.Serialization.Formatters.Binary;
using WSBUtility;

namespace WSBKernel
{
	public class XGlobalStorage
		{
			/// <summary>
			/// Values start at 1, so a zero value matches neither order and makes WSNameGroup.Name
			/// return an empty string.
			/// </summary>
			public	enum	NAME_ARRAY
			{
				NA_FL = 1,
				NA_LF = 2,
			}

			//============================================
			static XGlobalStorage		m_GlobalStorage;

			WSBUtility.EnviObj			m_EnviObj;

			WDisplayCard	m_DisplayCard;
			
			XCountryCode	m_CountryCode;

			NAME_ARRAY	fmtAsiaFullNameArray;
			public NAME_ARRAY AsiaFullNameArray
			{
				get {return fmtAsiaFullNameArray;}
				set {fmtAsiaFullNameArray = value;}
			}
			
			NAME_ARRAY	fmtUnAsiaFullNameArray;
			public NAME_ARRAY unAsiaFullNameArray
			{
				get {return fmtUnAsiaFullNameArray;}
				set {fmtUnAsiaFullNameArray = value;}
			}

			WCUI_CharSet	m_wProductUI;
			public WCUI_CharSet ProductUICharSet
			{
				get {return m_wProductUI;}
				set {m_wProductUI = value;}
			}

			//---------------------------------------
			public XGlobalStorage(WSBUtility.EnviObj	env)
			{
				m_EnviObj	= env;

				// Both orders default to first-then-last; the country table starts empty and is
				// filled through XCountryCode.Add.
				AsiaFullNameArray = NAME_ARRAY.NA_FL;
				unAsiaFullNameArray = NAME_ARRAY.NA_FL;
				m_CountryCode = new XCountryCode();

				// The field is still null at this point in the constructor, so a new display card
				// is always created.
				if(m_DisplayCard == null)
				{
					m_DisplayCard = new WDisplayCard();
				}
			}

			//---------------------------------------
			public WDisplayCard	DisplayCard
			{
				get{ return m_DisplayCard;}
			}

			//---------------------------------------
			public XCountryCode	CountryCode
			{
				get{ return m_CountryCode;}
			}

			//---------------------------------------			
			public static void SetGlobalX(XGlobalStorage xgs)
			{
				m_GlobalStorage = xgs;
			}
			
			//---------------------------------------
			bool	m_bIsDisplayMiddleName = false;
			public bool IsDisplayMiddleName
			{
				get{ return m_bIsDisplayMiddleName;}	
				set{ m_bIsDisplayMiddleName = value;}	
			}
			//---------------------------------------
			bool	m_bIsDislpayCorpateNum = false;
			public bool IsDislpayCorpateNum
			{
				get{ return m_bIsDislpayCorpateNum;}	
				set{ m_bIsDislpayCorpateNum = value; }	
			}

			//---------------------------------------
			bool	m_bIsDisplayPhonetic = false;
			public bool IsDisplayPhonetic
			{
				get{ return m_bIsDisplayPhonetic;}	
				set{ m_bIsDisplayPhonetic = value; }	
			}

			//---------------------------------------
			bool	m_bIsAsia = false;
			public bool IsAsia
			{
				get{ return m_bIsAsia; }	
				set{ m_bIsAsia = value; }	
			}

			//---------------------------------------
			static public XGlobalStorage GetGlobalX()
			{
				return m_GlobalStorage;
			}

			//---------------------------------------
			WCFieldID	m_SortField;
			public WCFieldID SortField
			{
				get {return m_SortField;}
				set {m_SortField = value;}
			}

			//---------------------------------------
			public WSBUtility.EnviObj EnvirObj
			{
				get {return m_EnviObj;}
			}
		}
}

/*
 * Models recognized card data as groups of WSField objects, each found by its category, plus
 * serializable rectangles for character positions. WSGroup owns the field list and provides
 * category lookup, insert-or-replace, merging and sequence helpers. The two subclasses add typed
 * string properties over fixed categories and their own text forms. Property setters update a
 * field in place when its category is present; otherwise they create a new field and append it
 * through SetField. ToText labels come from the display card of the global storage, so
 * XGlobalStorage.SetGlobalX must have run first.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using WSBUtility;

namespace WSBKernel
{
	// 文字座標
	[Serializable()]
	public class WSRect : ISerializable
	{
		public int	left;
		public int	top;
		public int	right;
		public int	bottom;

		public WSRect()
		{
			left	= 0;
			top		= 0;
			right	= 0;
			bottom	= 	0;
		}	// コンストラクタ
	
		/// <summary>
		/// Joins the four edges with no separators, so left 1, right 5, top 2, bottom 9 prints as
		/// "l=1r=5t=2b=9".
		/// </summary>
		public override string ToString()
		{
			
			return("l=" + left + "r=" + right + "t=" + top + "b=" +  bottom);
		}

		/// <summary>
		/// The key names written here must match those read in the deserializing constructor below,
		/// or stored data will no longer load.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext sc)
		{
		    info.AddValue("WSRect.left",	left);
		    info.AddValue("WSRect.top",		top);
		    info.AddValue("WSRect.right",	right);
		    info.AddValue("WSRect.bottom",	bottom);
		}

		public WSRect(SerializationInfo info, StreamingContext ctxt)
		{
			left	= (int)info.GetValue("WSRect.left",		typeof(int));
			top		= (int)info.GetValue("WSRect.top",		typeof(int));
			right	= (int)info.GetValue("WSRect.right",	typeof(int));
			bottom	= (int)info.GetValue("WSRect.bottom",	typeof(int));
		}
	}

	public class WSChar	//　エクスポート用
	{
		////　認識エンジンが渡したキャンディデイトをそのまま保存する
		public string	m_strCand;

		//　認識エンジンが渡した文字座標をそのまま保存する
		public WSRect	m_rect;
	}

	/// <summary>
	/// Base for a set of fields where each category is expected once; lookups return the first
	/// field of a category in list order.
	/// </summary>
	public class WSGroup
	{
		protected List<WSField> m_rField = null;

		public WSGroup()
		{
			m_rField = new List<WSField>();
		}

		/// <summary>
		/// True when the list is empty or every field's text is empty.
		/// </summary>
		public bool IsEmpty()
		{
			foreach(WSField f in m_rField)
			{
				if (f.ToString().Length > 0)
				{
					return false;
				}
			}
			return true;
		}

		public virtual string ToText()
		{
			return "";
		}

		// 項目取得
		public WSField this[WCFieldCateID fCateID]
		{
			// Linear search; returns null when the category is absent, which callers test before
			// use.
			get
			{
				// 項目リスト中から指定した種別を探す。見つかった時
				foreach(WSField f in m_rField)
				{
					if (f.GetCateID() == fCateID)
					{
						return(f);
					}
				}

				// 見つからなかった
				return null;
			}
		}
		
		/// <summary>
		/// Merges another group: a field whose category is already present is updated through
		/// WSField.Update. Otherwise the other group's field object itself is appended, so both
		/// groups then hold the same instance.
		/// </summary>
		public void Update(WSGroup otherws)
		{
			WSField of;
			
			foreach(WSField f in otherws.m_rField)
			{
				of = this[f.GetCateID()];
				if (of != null)
				{	// 一致
					of.Update(f);
				}
				else
				{	// 添加
					m_rField.Add(f);
				}
			}
		}

		/// <summary>
		/// An absent category reads as an empty string rather than null.
		/// </summary>
		protected string GetFieldString(WCFieldCateID fid)
		{
			WSField tmpf = this[fid];
			if (tmpf != null)
				return tmpf.ToString();
			else
				return "";
		}

		/// <summary>
		/// Writes into an existing field, or creates one with 0 as its second constructor argument
		/// and stores it through SetField.
		/// </summary>
		protected void SetFieldString(WCFieldCateID fid, string strValue)
		{
			WSField tmpf = this[fid];
			if (tmpf != null)
				tmpf.SetValue(strValue);
			else
			{
				WSField wField = new WSField(fid, 0, strValue);
				SetField(fid, ref wField);
			}
		}

		// グループ内から一つ代表として SIDE を返す。 ユニークでない
		public CARDSIDE CardSide
		{
			// Returns the side of the first field whose bin info has a side other than CS_NOLINK;
			// returns CS_NOLINK when no field qualifies.
			get
			{
				foreach(WSField f in m_rField)
				{
					if (f.GetBinInfo() != null)
					{
						if (f.GetBinInfo().Side !=  CARDSIDE.CS_NOLINK)
							return f.GetBinInfo().Side;
					}
				}
				return CARDSIDE.CS_NOLINK;
			}
		}

		/// <summary>
		/// Appends to the caller's list without clearing it; the list must already exist.
		/// </summary>
		public void GetAllFieldID(ref List<WCFieldID> lFieldID)
		{
			foreach(WSField wF in m_rField)
			{
				lFieldID.Add(wF.GetID());
			}
		}

		public int Count
		{
			get{ return m_rField.Count;}
		}
		
		/// <summary>
		/// Searches from the end and removes only the last field of that category, returning
		/// whether one was removed.
		/// </summary>
		public bool RemoveField(WCFieldCateID fCateID)
		{
			for(int len = m_rField.Count - 1; len >= 0 ; len--)
			{
				WSField f = m_rField[len];
				 if(f.GetCateID() == fCateID)
				{
					m_rField.RemoveAt(len);
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Returns the sequence of the first field in the list, or -1 for an empty group.
		/// </summary>
		public int GetCurrSeq()
		{
			foreach(WSField wF in m_rField)
			{
				return wF.GetSeq();
			}
			return -1;
		}
		
		/// <summary>
		/// Gives every field the same sequence number.
		/// </summary>
		public void SetSeq(int nSeq)
		{
			foreach(WSField wF in m_rField)
			{
				wF.SetSeq(nSeq);
			}
		}

		/// <summary>
		/// Removes at most one existing field of the category, the last one, then appends rField at
		/// the end, so a replaced category moves to the end of the list. Always returns true, and
		/// rField is never reassigned despite being passed by ref.
		/// </summary>
		public bool SetField(
				WCFieldCateID	fCateID,	//　検査するフィールドの種別
				ref WSField rField		//　格納するフィールドのデータ
				)
		{
			for(int len = m_rField.Count - 1; len >= 0; len--)
			{
				WSField inputf = m_rField[len];
				if(inputf.GetCateID() == fCateID)
				{	//　種別が一致した場合
					m_rField.RemoveAt(len);
					break;
				}
			}			
			m_rField.Add(rField);
			return(true);
		}
		
		/// <summary>
		/// Passes nIdx on to each field's Finial in list order.
		/// </summary>
		public void Finial(int nIdx)
		{
			foreach(WSField wF in m_rField)
			{
				wF.Finial(nIdx);
			}
		}


	}

	/// <summary>
	/// Organization group over the position, department, company and company-phonetic categories,
	/// serialized as its whole field list.
	/// </summary>
	[Serializable()]
	public class WSOrgianGroup	: WSGroup, ISerializable
	{
		public void GetObjectData(SerializationInfo info, StreamingContext sc)
		{
			info.AddValue("WSOrgianGroup.m_rField", m_rField);
		}

		public WSOrgianGroup(SerializationInfo info, StreamingContext ctxt)
		{
			// Replaces the list created by the base constructor with the stored list.
			this.m_rField = (List<WSField>)info.GetValue("WSOrgianGroup.m_rField", typeof(List<WSField>));
		}
		
		public WSOrgianGroup()
		{
		}

		//---------------------------------------
		public override bool Equals(object obj)
		{
			WSOrgianGroup cmp = obj as WSOrgianGroup;
			if(cmp == null)
			{
				return(false);
			}
			// The nested ifs return true only when all four category lookups compare equal under
			// WSField's == operator. A category missing on both sides compares null with null.
			if(this[WCFieldCateID.Position] == cmp[WCFieldCateID.Position])
			if(this[WCFieldCateID.Department] == cmp[WCFieldCateID.Department])
			if(this[WCFieldCateID.Company] == cmp[WCFieldCateID.Company])
			if(this[WCFieldCateID.Pronu_Company] == cmp[WCFieldCateID.Pronu_Company])
			return(true);
			return(false);
		}
		
		//---------------------------------------
		public string Company
		{
			get
			{
				return GetFieldString( WCFieldCateID.Company );
			}
			set
			{
				SetFieldString(WCFieldCateID.Company, value);
			}
		}

		//---------------------------------------
		public string Department
		{
			get
			{
				return GetFieldString( WCFieldCateID.Department );
			}
			set
			{
				SetFieldString(WCFieldCateID.Department, value);
			}
		}

		//---------------------------------------
		public string Position
		{
			get
			{
				return GetFieldString( WCFieldCateID.Position );
			}
			set
			{
				SetFieldString(WCFieldCateID.Position, value);
			}
		}

		//---------------------------------------
		public string CompanyPhonetic
		{
			get
			{
				return GetFieldString( WCFieldCateID.Pronu_Company );
			}
			set
			{
				SetFieldString(WCFieldCateID.Pronu_Company, value);
			}
		}

		public override string ToString()
		{
			// Returns the first non-empty value of Company, Department and Position, or an empty
			// string when all three are empty.
			if(Company.Length != 0) return Company;
			if(Department.Length != 0) return Department;
			if(Position.Length != 0) return Position;
			return "";
		}

		//---------------------------------------
		public override string ToText()
		{
			string strBuf = "";

			if(m_rField.Count > 0)	//　データが存在する時
			{
				//--------------------------------------
				//　どれかひとつのキャンディデイトの
				//　シーケンス番号でその項目は存在し
				//　ているはずなので、項目名文字列を作成
				//　させる
				//--------------------------------------
				int nSeq = m_rField[ 0 ].GetSeq();
				// Entries follow the order position, department, company. Each present value adds
				// its label, ": " and the value, with a trailing space after the first two.
				// Position "Manager" and Department "Sales" give "P: Manager D: Sales ", where P
				// and D are the labels.
				if(Position.Length != 0)
				{
					strBuf += XGlobalStorage.GetGlobalX().DisplayCard.FieldName(WSField.GetFieldID(WCFieldCateID.Position, nSeq));	//　項目名をつめる
					strBuf += ": " + Position + " ";
				}
				if(Department.Length != 0)
				{
					strBuf += XGlobalStorage.GetGlobalX().DisplayCard.FieldName(WSField.GetFieldID(WCFieldCateID.Department, nSeq));	//　項目名をつめる
					strBuf += ": " + Department + " ";
				}
				if(Company.Length != 0)
				{
					strBuf += XGlobalStorage.GetGlobalX().DisplayCard.FieldName(WSField.GetFieldID(WCFieldCateID.Company, nSeq));	//　項目名をつめる
					strBuf += ": " + Company;
				}
			}
			return strBuf;
		}
	}

	/// <summary>
	/// Person-name group over the first, middle and last name, prefix, suffix and phonetic name
	/// categories.
	/// </summary>
	[Serializable()]
	public class WSNameGroup	: WSGroup, ISerializable
	{
		public void GetObjectData(SerializationInfo info, StreamingContext sc)
		{
			info.AddValue("WSNameGroup.m_rField", m_rField);
		}

		public WSNameGroup(SerializationInfo info, StreamingContext ctxt)
		{
			this.m_rField = (List<WSField>)info.GetValue("WSNameGroup.m_rField", typeof(List<WSField>));
		}

		//---------------------------------------
		public WSNameGroup()
		{
		}

		//---------------------------------------
		public override bool Equals(object obj)
		{
			WSNameGroup cmp = obj as WSNameGroup;
			if(cmp == null)
			{
				return(false);
			}
			// All five categories must match under == for equality; the phonetic fields are not
			// compared.
			if(this[WCFieldCateID.First_Name] == cmp[WCFieldCateID.First_Name])
			if(this[WCFieldCateID.Middle_Name] == cmp[WCFieldCateID.Middle_Name])
			if(this[WCFieldCateID.Last_Name] == cmp[WCFieldCateID.Last_Name])
			if(this[WCFieldCateID.Prefix] == cmp[WCFieldCateID.Prefix])
			if(this[WCFieldCateID.Suffix] == cmp[WCFieldCateID.Suffix])
			return(true);
			return(false);
		}

		//---------------------------------------
		public override string ToText()
		{
			string strBuf = "";

			if(m_rField.Count > 0)	//　データが存在する時
			{
				//--------------------------------------
				//　どれかひとつのキャンディデイトの
				//　シーケンス番号でその項目は存在し
				//　ているはずなので、項目名文字列を作成
				//　させる
				//--------------------------------------
				int nSeq = m_rField[0].GetSeq();
				// Emits the Name label and the composed Name whenever any field exists, even when
				// Name itself is empty.
				strBuf += XGlobalStorage.GetGlobalX().DisplayCard.FieldName(WSField.GetFieldID(WCFieldCateID.Name, nSeq));	//　項目名をつめる
				strBuf += ": " + Name;

			}
			return strBuf;
		}


		//　ゲータ
		public string FirstName
		{ 
			get
			{
				WSField rField = this[WCFieldCateID.First_Name];
				if(rField != null) 
					return rField.ToString();
				else
					return "";
			}
			// Same update-or-create pattern as SetFieldString; the other setters below repeat it
			// for their own categories.
			set
			{
				WSField rField = this[WCFieldCateID.First_Name];
				if ( rField != null )
					rField.SetValue(value) ;
				else
				{
					WSField wField = new WSField(WCFieldCateID.First_Name,0,value);
					SetField(WCFieldCateID.First_Name, ref wField) ;
				}
			}
		}

		public string LastName
		{ 
			get
			{
				WSField rField = this[WCFieldCateID.Last_Name];
				if(rField != null) 
					return rField.ToString();
				else
					return "";
			}
			set
			{
				WSField rField = this[WCFieldCateID.Last_Name];
				if ( rField != null )
					rField.SetValue(value) ;
				else
				{
					WSField wField = new WSField(WCFieldCateID.Last_Name,0, value);
					SetField(WCFieldCateID.Last_Name, ref wField) ;
				}
			}
		}

		public string MiddleName
		{
			get
			{
				WSField rField = this[WCFieldCateID.Middle_Name];
				if(rField != null) 
					return rField.ToString();
				else
					return "";
			}
			set
			{
				WSField rField = this[WCFieldCateID.Middle_Name];
				if ( rField != null )
					rField.SetValue(value) ;
				else
				{
					WSField wField = new WSField(WCFieldCateID.Middle_Name,0, value);
					SetField(WCFieldCateID.Middle_Name, ref wField) ;
				}
			}
		}

		public string Name
		{
			get
			{
				//説明
				//日本語圏の場合、First_Nameで姓を入力している場合がある。
				//さらにデフォルトでは姓を先に表示するので、First.Last_Nameで表示するように変更。
				//FNで表示する人はget_AsiaFullNameArray = NAME_ARRAY.NA_LF;
				//海外も同じ。

				bool b_First = false;
				bool b_Last = false;
				bool b_Middle = false;

				// The Asia checks short-circuit, so later names are tested only when earlier ones
				// were not Asian. MiddleName only affects this choice and never appears in the
				// result.
				b_First = WSUtility.IsBelongAsia(FirstName);

				if (!b_First)	b_Last = WSUtility.IsBelongAsia(LastName);
				if (!b_First && !b_Last)	b_Middle = WSUtility.IsBelongAsia(MiddleName);

				if ((b_First)||(b_Last)||(b_Middle))
				{
					// Asian names join without a space: FirstName "A" and LastName "B" give "AB"
					// for NA_FL and "BA" for NA_LF. Any other order value yields an empty string.
					switch(XGlobalStorage.GetGlobalX().AsiaFullNameArray)
					{
					case XGlobalStorage.NAME_ARRAY.NA_FL:
						return 	FirstName + LastName;

					case XGlobalStorage.NAME_ARRAY.NA_LF:
						return  LastName + FirstName;

					default:
						return "";
					}
				}
				// Other names join with one space, so "John" and "Smith" give "John Smith" or
				// "Smith John". If both parts are empty, the result is a single space.
				switch(XGlobalStorage.GetGlobalX().unAsiaFullNameArray)
				{
				case XGlobalStorage.NAME_ARRAY.NA_FL:
					return 	FirstName + " " + LastName;

				case XGlobalStorage.NAME_ARRAY.NA_LF:
					return  LastName + " " + FirstName;

				default:
					break;
				}
				return "";
			}
		}

		public string FirstNamePhonetic
		{ 
			get
			{
				WSField rField = this[WCFieldCateID.Pronu_First_Name];
				if(rField != null) 
					return rField.ToString();
				else
					return "";
			}
			set
			{
				WSField rField = this[WCFieldCateID.Pronu_First_Name];
				if ( rField != null )
					rField.SetValue(value) ;
				else
				{
					WSField wField = new WSField(WCFieldCateID.Pronu_First_Name,0, value);
					SetField(WCFieldCateID.Pronu_First_Name, ref wField) ;
				}
			}
		}

		public string LastNamePhonetic
		{ 
			get
			{
				WSField rField = this[WCFieldCateID.Pronu_Last_Name];
				if(rField != null) 
					return rField.ToString();
				else
					return "";
			}
			set
			{
				WSField rField = this[WCFieldCateID.Pronu_Last_Name];
				if ( rField != null )
					rField.SetValue(value) ;
				else
				{
					WSField wField = new WSField(WCFieldCateID.Pronu_Last_Name,0, value);
					SetField(WCFieldCateID.Pronu_Last_Name, ref wField) ;
				}
			}
		}

		public string NamePhonetic
		{
			get
			{
				// Joins the last-name phonetic and then the first-name phonetic with no separator.
				string str="";
				if(LastNamePhonetic != null)
				{
					str = LastNamePhonetic;
				}
				if(FirstNamePhonetic != null)
				{
					str = str + FirstNamePhonetic;
				}
				return str;
			}
		}

		//　接頭語
		public string Prefix
		{
			get
			{
				WSField rField = this[WCFieldCateID.Prefix];
				if(rField != null) 
					return rField.ToString();
				else
					return "";
			}
			set
			{
				WSField rField = this[WCFieldCateID.Prefix];
				if ( rField != null )
					rField.SetValue(value) ;
				else
				{
					WSField wField = new WSField(WCFieldCateID.Prefix,0, value);
					SetField(WCFieldCateID.Prefix, ref wField) ;
				}
			}
		}

		//　接尾語
		public string Suffix
		{ 
			get
			{
				WSField rField = this[WCFieldCateID.Suffix];
				if(rField != null) 
					return rField.ToString();
				else
					return "";
			}
			set
			{
				WSField rField = this[WCFieldCateID.Suffix];
				if ( rField != null )
					rField.SetValue(value) ;
				else
				{
					WSField wField = new WSField(WCFieldCateID.Suffix,0, value);
					SetField(WCFieldCateID.Suffix, ref wField) ;
				}
			}
		}
	}
}

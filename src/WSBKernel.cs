/*
 * Holds localized country names keyed by short country codes, grouped by UI character set, and
 * maps those codes to and from the strID enumeration. XCountryCode keeps one XCountryCodeUI table
 * per WCUI_CharSet, creating it on the first Add for that charset. Each table is a list of
 * XCountryCodeCell key/name pairs searched linearly. When the charset comes from an OS language or
 * a recognition charset, lookups try an exact value match, then a low-byte match, then ENGLISH.
 * Index-based accessors walk the enum values in the order Enum.GetValues returns them.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using WSBUtility;

namespace WSBKernel
{
	/// <summary>
	/// One key/name pair: Key is the lookup code and Country is the display text returned for it.
	/// </summary>
	public class XCountryCodeCell
	{
		private string _strKey;
		private string _strValue;

		public string Country 
		{ 
			get{ return _strValue; }
			set{ _strValue = value; } 
		}

		public string Key
		{ 
			get{ return _strKey; }
			set{ _strKey = value; } 
		}
	}

	/// <summary>
	/// List of key/name pairs for a single charset; XCountryCode compares uiCharSet directly when
	/// choosing a table.
	/// </summary>
	public class XCountryCodeUI
	{
	    public WCUI_CharSet uiCharSet;

		private List<XCountryCodeCell> m_rList = new List<XCountryCodeCell>();
		
		public WCUI_CharSet UICharset
		{
			get {return uiCharSet;}
		}

		public XCountryCodeUI(WCUI_CharSet ui)
		{
			uiCharSet = ui;
		}

		/// <summary>
		/// Positions follow the order of Add calls; an index outside the list throws from
		/// List&lt;T&gt;.
		/// </summary>
		public XCountryCodeCell GetCellByIdx(int nIdx)
		{
			return m_rList[ nIdx ];
		}

		/// <summary>
		/// Duplicates are not checked; GetString returns the first added cell whose key matches.
		/// </summary>
		public void Add(string strKey, string strValue)
		{
			XCountryCodeCell rCell = new XCountryCodeCell();
			rCell.Key = strKey;
			rCell.Country = strValue;
			m_rList.Add(rCell);
		}

		/// <summary>
		/// Matching lowers both sides, so "JP" finds a cell added as "jp"; a null or empty key and
		/// a key with no match both give an empty string.
		/// </summary>
		public string GetString(string strKey)
		{
			if (strKey == null || strKey.Length == 0)
				return "";

			foreach(XCountryCodeCell rCell in m_rList)
			{
				if (rCell.Key.ToLower() == strKey.ToLower())
					return rCell.Country;
			}
			return "";
		}		
	}

	public class MLG_COUNTRYCODE
	{
		/// <summary>
		/// Values start at 1, so 0 is left free and the lookup methods use it to mean no match.
		/// </summary>
		public enum strID
		{
			cc_bi = 1,
			cc_dj, cc_er, cc_et, cc_ke, cc_km, cc_mg,
			cc_mu, cc_mw, cc_mz, cc_rw, cc_sc, cc_so, cc_tz, cc_ug, cc_zm, cc_zw,
			cc_ao, cc_cd, cc_cf, cc_cg, cc_cm, cc_ga, cc_gq, cc_st, cc_td,
			cc_dz, cc_eg, cc_ly, cc_ma, cc_sd, cc_tn,
			cc_bw, cc_ls, cc_na, cc_sz, cc_za,
			cc_bf, cc_bj, cc_ci, cc_cv, cc_gm, cc_gn, cc_gw, cc_lr, cc_ml,
			cc_mr, cc_ne, cc_ng, cc_sh, cc_sl, cc_sn, cc_tg,
			cc_bz, cc_cr, cc_gt, cc_hn, cc_mx, cc_ni, cc_pa, cc_sv,
			cc_bm, cc_ca, cc_gl, cc_us,
			cc_ar, cc_bo, cc_br, cc_cl, cc_co, cc_ec, cc_fk, cc_gy, cc_pe,
			cc_py, cc_sr, cc_uy, cc_ve,
			cc_kg, cc_kz, cc_tj, cc_tm, cc_uz,
			cc_cn, cc_hk, cc_jp, cc_kp, cc_kr, cc_mn, cc_mo, cc_tw,
			cc_bn, cc_id, cc_kh, cc_la, cc_mm, cc_my, cc_ph, cc_sg, cc_th, cc_tl, cc_vn,
			cc_af, cc_bd, cc_bt, cc_in, cc_ir, cc_lk, cc_mv, cc_np, cc_pk,
			cc_ae, cc_am, cc_az, cc_bh, cc_ge, cc_il, cc_iq, cc_jo, cc_kw,
			cc_lb, cc_om, cc_qa, cc_sa, cc_sy, cc_tr, cc_ye,
			cc_ag, cc_bb, cc_bs, cc_cu, cc_dm, cc_do, cc_gd, cc_ht, cc_jm,
			cc_ky, cc_lc, cc_tt, cc_vc,
			cc_ad, cc_al, cc_at, cc_ba, cc_be, cc_bg, cc_by,
			cc_ch, cc_cy, cc_cz, cc_de, cc_dk, cc_ee, cc_es, cc_fi, cc_fo,
			cc_fr, cc_gb, cc_gr, cc_hr, cc_hu, cc_ie, cc_im, cc_is, cc_it,
			cc_li, cc_lt, cc_lu, cc_lv, cc_mc, cc_md, cc_me, cc_mk, cc_mt,
			cc_nl, cc_no, cc_pl, cc_pt, cc_ro, cc_rs, cc_ru, cc_se, cc_si,
			cc_sk, cc_ua, cc_va,
			cc_au, cc_fj, cc_gs, cc_ki, cc_nc, cc_nr, cc_nz, cc_pf, cc_pg,
			cc_sb, cc_to, cc_tv, cc_vu, cc_ws,
		}

		/// <summary>
		/// Parses the full member name such as "cc_jp"; Enum.Parse throws on null, empty or unknown
		/// names, and that is turned into 0. Enum.Parse also accepts numeric text and returns that
		/// number as the value.
		/// </summary>
		public static MLG_COUNTRYCODE.strID GetIDByString(string oneStr)
		{
			try
			{
				return (MLG_COUNTRYCODE.strID)Enum.Parse(typeof(MLG_COUNTRYCODE.strID), oneStr);
			}
			catch (Exception)
			{
				return (MLG_COUNTRYCODE.strID)0;
			}
		}

	}

	/// <summary>
	/// Table of tables: one XCountryCodeUI per charset, plus helpers that walk the inherited code
	/// enumeration.
	/// </summary>
	public class XCountryCode : MLG_COUNTRYCODE
	{
		private List<XCountryCodeUI> m_rList = new List<XCountryCodeUI>();

		public int CountryCount
		{
			get{ return Enum.GetValues( typeof(MLG_COUNTRYCODE.strID) ).Length; }
		}

		public int UICount
		{
			get{ return Enum.GetValues( typeof(WCUI_CharSet) ).Length; }
		}

		/// <summary>
		/// Enum.GetValues orders members by value, so nIdx is a position in that ordering, not the
		/// value itself.
		/// </summary>
		public WCUI_CharSet GetUIByIdx(int nIdx)
		{
			return (WCUI_CharSet)Enum.GetValues( typeof(WCUI_CharSet)).GetValue(nIdx);
		}

		/// <summary>
		/// Appends to the existing table for uiCharset, or creates and registers a table on the
		/// first pair for that charset.
		/// </summary>
		public void Add(WCUI_CharSet uiCharset, string strKey, string strCountry)
		{
			bool bFind=false;
			XCountryCodeUI ui;
			foreach(XCountryCodeUI wUI in m_rList)
			{
				if (wUI.uiCharSet == uiCharset)
				{
					wUI.Add(strKey,strCountry);
					bFind = true;
					break;
				}
			}
			if (!bFind)
			{
				ui = new XCountryCodeUI(uiCharset);
				ui.Add(strKey,strCountry);
				m_rList.Add(ui);
			}
		}

		/// <summary>
		/// Index 0 gives cc_bi (value 1), because values are sorted ascending; an index at or past
		/// CountryCount throws.
		/// </summary>
		public MLG_COUNTRYCODE.strID GetID(int nIdx)
		{
			return (strID)Enum.GetValues( typeof(MLG_COUNTRYCODE.strID) ).GetValue(nIdx);
		}

		public string GetKey(int nIdx)
		{
			return GetKeyByID(GetID(nIdx));
		}
		

		/// <summary>
		/// Prefixes and lowercases the short code, so "JP" becomes "cc_jp"; unknown codes give 0.
		/// ToLower runs before the try, so strKey must not be null.
		/// </summary>
		public MLG_COUNTRYCODE.strID GetIDbyKey(string strKey)
		{
			string IDString = "cc_" + strKey.ToLower();
			
			try
			{
				return (MLG_COUNTRYCODE.strID)Enum.Parse(typeof(MLG_COUNTRYCODE.strID), IDString);
			}
			catch (Exception)
			{
				return (MLG_COUNTRYCODE.strID)0;
			}			
		}

		/// <summary>
		/// Strips the "cc_" prefix, so cc_jp gives "jp". A value with no member name, such as 0,
		/// prints as digits and is returned unchanged.
		/// </summary>
		public string GetKeyByID(MLG_COUNTRYCODE.strID ID)
		{
			string strKey = ID.ToString();
			if(strKey.IndexOf("cc_")==0)
			{
				strKey = strKey.Substring(3, strKey.Length-3);
			}
			return strKey;
		}

		//==============================================
		public string GetStringByKey(
				string strKey,
				WCUI_CharSet	wUICharSet
				)
		{
			// Only the first table registered for the charset is consulted; if there is none, the
			// result is empty.
			foreach(XCountryCodeUI rUI in m_rList)
			{
				if (wUICharSet == rUI.uiCharSet)
					return rUI.GetString(strKey);
			}
			return "";
		}

		/// <summary>
		/// Chooses a charset from an OS language number, then looks the key up in that charset's
		/// table.
		/// </summary>
		public string GetStringByKeyInOSRegion(string strKey,
											   int nOSLanguage)
		{
			int nCount = Enum.GetValues( typeof(WCUI_CharSet) ).Length;
			WCUI_CharSet	wUICharSet= WCUI_CharSet.ENGLISH;	// default region;

			bool	bFind=false;
			for(int i=0; i < nCount; i++)
			{
				WCUI_CharSet ui = (WCUI_CharSet)Enum.GetValues( typeof(WCUI_CharSet)).GetValue(i);
				// First pass: compares the whole number exactly against each charset value
				// truncated to 16 bits.
				if(nOSLanguage == (ushort)ui)
				{	// 一致 , LanguageのCharsetが無い時
					wUICharSet = ui;
					bFind = true;
					break;
				}
			}
			if(bFind == false)
			{
				for(int i=0; i < nCount; i++)
				{
					WCUI_CharSet ui = (WCUI_CharSet)Enum.GetValues( typeof(WCUI_CharSet)).GetValue(i);
					// Second pass compares only the low byte: 0x1234 would match a charset whose
					// value is 0x0234, taking the first such charset in value order. If neither
					// pass matches, ENGLISH stays selected.
					if((nOSLanguage %256) == ((ushort)ui %256))
					{	// 一致 , 下位 1Byte
						wUICharSet = ui;
						bFind = true;
						break;
					}
				}
			}
			return GetStringByKey(strKey, wUICharSet);
		}

		//==============================================
		public XCountryCodeCell GetCellByIdx(
				int	nIdx,
				WCUI_CharSet	wUICharSet
				)
		{
			// Returns the cell at nIdx in that charset's table, or null when the charset has no
			// table.
			foreach(XCountryCodeUI rUI in m_rList)
			{
				if (wUICharSet == rUI.UICharset)
					return rUI.GetCellByIdx(nIdx);
			}
			return null;
		}

		//==============================================
		public string GetStringByKeyInRecogCharset(
				string		strKey,
				WRECOG_CharSet	rCharset
				)
		{
			// Uses the same two-pass choice as GetStringByKeyInOSRegion, with the recognition
			// charset's value truncated to 16 bits in place of the OS language.
			int nCount = Enum.GetValues( typeof(WCUI_CharSet) ).Length;
			int nRecogCharset = (ushort)rCharset;
			WCUI_CharSet	wUICharSet = WCUI_CharSet.ENGLISH;	// default region;

			bool	bFind=false;
			for(int i=0; i < nCount; i++)
			{
				WCUI_CharSet ui = (WCUI_CharSet)Enum.GetValues( typeof(WCUI_CharSet)).GetValue(i);
				if(nRecogCharset == (ushort)ui)
				{	// 一致 , LanguageのCharsetが無い時
					wUICharSet = ui;
					bFind = true;
					break;
				}
			}
			if(bFind == false)
			{
				for(int i=0; i < nCount; i++)
				{
					WCUI_CharSet ui = (WCUI_CharSet)Enum.GetValues( typeof( WCUI_CharSet ) ).GetValue(i);
					if((nRecogCharset %256) == ((ushort)ui %256))
					{	// 一致 , 下位 1Byte
						wUICharSet = ui;
						bFind = true;
						break;
					}
				}
			}
			return GetStringByKey(strKey, wUICharSet);
		}

	}
}

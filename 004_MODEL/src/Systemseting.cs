/*
 * Carries one set of site-wide settings as plain auto-properties with no logic or checks, so each
 * value is exactly what the caller last assigned. Before assignment, numbers read 0, flags read
 * false and strings read null, and callers have to treat those defaults as unset.
 */
namespace MODEL
{
	public class Systemseting
	{
		public int id
		{
			get;
			set;
		}

		/// <summary>
		/// This is an int, while hongbao1 through hongbao4 are decimal, so it can hold only whole
		/// numbers.
		/// </summary>
		public int hongbao5
		{
			get;
			set;
		}

		public string webname
		{
			get;
			set;
		}

		public string title
		{
			get;
			set;
		}

		public bool system_repair
		{
			get;
			set;
		}

		public string system_repairtent
		{
			get;
			set;
		}

		public string keywords
		{
			get;
			set;
		}

		public string description
		{
			get;
			set;
		}

		public string kf_link
		{
			get;
			set;
		}

		public string kf_phone
		{
			get;
			set;
		}

		public string at
		{
			get;
			set;
		}

		/// <summary>
		/// This is the first of seven decimals, fs_lv1 to fs_lv7. Decimal keeps fractional values
		/// exact, and nothing here ties the seven to each other or limits their range.
		/// </summary>
		public decimal fs_lv1
		{
			get;
			set;
		}

		public decimal fs_lv2
		{
			get;
			set;
		}

		public decimal fs_lv3
		{
			get;
			set;
		}

		public decimal fs_lv4
		{
			get;
			set;
		}

		public decimal fs_lv5
		{
			get;
			set;
		}

		public decimal fs_lv6
		{
			get;
			set;
		}

		public decimal fs_lv7
		{
			get;
			set;
		}

		public decimal hk_lv
		{
			get;
			set;
		}

		public int hongbaodatanum
		{
			get;
			set;
		}

		public decimal hongbao1
		{
			get;
			set;
		}

		public decimal hongbao2
		{
			get;
			set;
		}

		public decimal hongbao3
		{
			get;
			set;
		}

		public decimal hongbao4
		{
			get;
			set;
		}

		public decimal yk_percentage
		{
			get;
			set;
		}

		public decimal ls_percentage
		{
			get;
			set;
		}

		/// <summary>
		/// The fields from here through qp are plain ints, and this class gives them no fixed
		/// meaning or range.
		/// </summary>
		public int bbin
		{
			get;
			set;
		}

		public int ag
		{
			get;
			set;
		}

		public int og
		{
			get;
			set;
		}

		public int ab
		{
			get;
			set;
		}

		public int bg
		{
			get;
			set;
		}

		public int ebet
		{
			get;
			set;
		}

		public int mg
		{
			get;
			set;
		}

		public int pt
		{
			get;
			set;
		}

		public int im
		{
			get;
			set;
		}

		public int qp
		{
			get;
			set;
		}

		/// <summary>
		/// Nothing here keeps minmoney at or below maxmoney, and because both are ints, a value
		/// such as 10.5 cannot be stored.
		/// </summary>
		public int minmoney
		{
			get;
			set;
		}

		public int maxmoney
		{
			get;
			set;
		}

		public int hkcount
		{
			get;
			set;
		}

		public string kf_wx
		{
			get;
			set;
		}

		public string kf_qq
		{
			get;
			set;
		}

		public string down_android
		{
			get;
			set;
		}

		public string down_ios
		{
			get;
			set;
		}

		public bool isOpenRed
		{
			get;
			set;
		}

		public string web_url
		{
			get;
			set;
		}

		public bool system_zdfs
		{
			get;
			set;
		}

		public bool enable_https
		{
			get;
			set;
		}

		public decimal usdt_exchange_rate
		{
			get;
			set;
		}

		/// <summary>
		/// This is kept apart from usdt_exchange_rate, and changing one never updates the other.
		/// </summary>
		public decimal w_usdt_exchange_rate
		{
			get;
			set;
		}
	}
}

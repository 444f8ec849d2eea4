/*
 * Holds one user record: login data, bank and wallet details, and a set of per-platform flags.
 * Most properties wrap a private field with a getter and setter that pass the value straight
 * through, and a few are auto-properties. Neither kind checks or converts anything, so every rule
 * on these values has to be kept by the code that assigns them. Numbers and bools start at 0 or
 * false, DateTime values at DateTime.MinValue, and strings at null until assigned.
 */
using System;

namespace MODEL
{
	public class Usertable
	{
		/// <summary>
		/// This enum is nested, so outside code names it Usertable.Money_Jia_Jian. Its members have
		/// explicit values: casting the int 1 gives 加 and casting 0 gives 减, while any other int
		/// cast to it gives an unnamed value.
		/// </summary>
		public enum Money_Jia_Jian
		{
			加 = 1,
			减 = 0
		}

		/// <summary>
		/// These are the backing fields for the wrapper properties below, and each one is read and
		/// written in this class only through its property.
		/// </summary>
		private int _id;

		private string _username;

		private string _password;

		private int _mymoney;

		private string _myname;

		private string _myphone;

		private string _mybankname;

		private string _mybanknum;

		private string _mybankaddress;

		private string _myoutmoneypassword;

		private string _regaddress;

		private string _regip;

		private DateTime _regdatetime;

		private string _loginaddress;

		private string _loginip;

		private string _usdtAddress;

		private string _gbWalletAddress;

		private string _cgpWalletAddress;

		private string _okWalletAddress;

		private string _bbWalletAddress;

		private DateTime _logindatetime;

		private int _logincount;

		private short _online;

		private DateTime _lastonlinedatetime;

		private bool _isStop;

		private bool _isAg;

		private bool _isBbin;

		private bool _isMg;

		private bool _isPt;

		private bool _isAgent;

		private int _agentid;

		private bool _isOg;

		private bool _isAb;

		private bool _isEb;

		private bool _isGd;

		private bool _isQp;

		private bool _isBg;

		private bool _isIm;

		private int _walletType;

		private int _ags;

		private int _isAllbets;

		private int _isCq9s;

		private int _isAgs;

		private int _isPgs;

		public int Id
		{
			get
			{
				return this._id;
			}
			set
			{
				this._id = value;
			}
		}

		public int ptgradeid
		{
			get;
			set;
		}

		public int agentgradeid
		{
			get;
			set;
		}

		public string ig_tray
		{
			get;
			set;
		}

		public bool addagent
		{
			get;
			set;
		}

		/// <summary>
		/// GamePassword and gamepassword below are two separate auto-properties because C# names
		/// are case-sensitive, so assigning one leaves the other unchanged.
		/// </summary>
		public string GamePassword
		{
			get;
			set;
		}

		public string Username
		{
			get
			{
				return this._username;
			}
			set
			{
				this._username = value;
			}
		}

		/// <summary>
		/// The setter stores the string exactly as given, and this class applies no hashing or
		/// other transform, so any such step must happen before assignment.
		/// </summary>
		public string Password
		{
			get
			{
				return this._password;
			}
			set
			{
				this._password = value;
			}
		}

		public string gamepassword
		{
			get;
			set;
		}

		public string agentset
		{
			get;
			set;
		}

		/// <summary>
		/// The balance is stored as an int, so only whole amounts fit, up to 2,147,483,647. An
		/// amount such as 12.5 must be rounded or cut to a whole number before it is assigned.
		/// </summary>
		public int Mymoney
		{
			get
			{
				return this._mymoney;
			}
			set
			{
				this._mymoney = value;
			}
		}

		public string Myname
		{
			get
			{
				return this._myname;
			}
			set
			{
				this._myname = value;
			}
		}

		public string Myphone
		{
			get
			{
				return this._myphone;
			}
			set
			{
				this._myphone = value;
			}
		}

		public string Mybankname
		{
			get
			{
				return this._mybankname;
			}
			set
			{
				this._mybankname = value;
			}
		}

		public string Mybanknum
		{
			get
			{
				return this._mybanknum;
			}
			set
			{
				this._mybanknum = value;
			}
		}

		public string Mybankaddress
		{
			get
			{
				return this._mybankaddress;
			}
			set
			{
				this._mybankaddress = value;
			}
		}

		public string Myoutmoneypassword
		{
			get
			{
				return this._myoutmoneypassword;
			}
			set
			{
				this._myoutmoneypassword = value;
			}
		}

		public string Regaddress
		{
			get
			{
				return this._regaddress;
			}
			set
			{
				this._regaddress = value;
			}
		}

		public string Regip
		{
			get
			{
				return this._regip;
			}
			set
			{
				this._regip = value;
			}
		}

		/// <summary>
		/// If this is never assigned it reads DateTime.MinValue rather than null, because DateTime
		/// is a value type, so an unset date can only be recognised by that value.
		/// </summary>
		public DateTime Regdatetime
		{
			get
			{
				return this._regdatetime;
			}
			set
			{
				this._regdatetime = value;
			}
		}

		public string Loginaddress
		{
			get
			{
				return this._loginaddress;
			}
			set
			{
				this._loginaddress = value;
			}
		}

		public string Loginip
		{
			get
			{
				return this._loginip;
			}
			set
			{
				this._loginip = value;
			}
		}

		/// <summary>
		/// Wallet address strings are stored as given, none is checked for format, and each starts
		/// as null.
		/// </summary>
		public string usdtAddress
		{
			get
			{
				return this._usdtAddress;
			}
			set
			{
				this._usdtAddress = value;
			}
		}

		public string gbWalletAddress
		{
			get
			{
				return this._gbWalletAddress;
			}
			set
			{
				this._gbWalletAddress = value;
			}
		}

		public string cgpWalletAddress
		{
			get
			{
				return this._cgpWalletAddress;
			}
			set
			{
				this._cgpWalletAddress = value;
			}
		}

		public string okWalletAddress
		{
			get
			{
				return this._okWalletAddress;
			}
			set
			{
				this._okWalletAddress = value;
			}
		}

		public string bbWalletAddress
		{
			get
			{
				return this._bbWalletAddress;
			}
			set
			{
				this._bbWalletAddress = value;
			}
		}

		public DateTime Logindatetime
		{
			get
			{
				return this._logindatetime;
			}
			set
			{
				this._logindatetime = value;
			}
		}

		/// <summary>
		/// Nothing in this class increments the count, so it changes only when a caller sets it.
		/// </summary>
		public int Logincount
		{
			get
			{
				return this._logincount;
			}
			set
			{
				this._logincount = value;
			}
		}

		/// <summary>
		/// This is a short, so it holds -32,768 to 32,767, and the class does not limit it to any
		/// smaller set of values.
		/// </summary>
		public short Online
		{
			get
			{
				return this._online;
			}
			set
			{
				this._online = value;
			}
		}

		public DateTime Lastonlinedatetime
		{
			get
			{
				return this._lastonlinedatetime;
			}
			set
			{
				this._lastonlinedatetime = value;
			}
		}

		/// <summary>
		/// The public name Is_stop maps to the field _isStop. The Is_ flags from here through Is_im
		/// are bools that start as false.
		/// </summary>
		public bool Is_stop
		{
			get
			{
				return this._isStop;
			}
			set
			{
				this._isStop = value;
			}
		}

		public bool Is_ag
		{
			get
			{
				return this._isAg;
			}
			set
			{
				this._isAg = value;
			}
		}

		public bool Is_bbin
		{
			get
			{
				return this._isBbin;
			}
			set
			{
				this._isBbin = value;
			}
		}

		public bool Is_mg
		{
			get
			{
				return this._isMg;
			}
			set
			{
				this._isMg = value;
			}
		}

		public bool Is_pt
		{
			get
			{
				return this._isPt;
			}
			set
			{
				this._isPt = value;
			}
		}

		public bool Is_agent
		{
			get
			{
				return this._isAgent;
			}
			set
			{
				this._isAgent = value;
			}
		}

		public int Agentid
		{
			get
			{
				return this._agentid;
			}
			set
			{
				this._agentid = value;
			}
		}

		public bool Is_og
		{
			get
			{
				return this._isOg;
			}
			set
			{
				this._isOg = value;
			}
		}

		public bool Is_ab
		{
			get
			{
				return this._isAb;
			}
			set
			{
				this._isAb = value;
			}
		}

		public bool Is_eb
		{
			get
			{
				return this._isEb;
			}
			set
			{
				this._isEb = value;
			}
		}

		public bool Is_gd
		{
			get
			{
				return this._isGd;
			}
			set
			{
				this._isGd = value;
			}
		}

		public bool Is_qp
		{
			get
			{
				return this._isQp;
			}
			set
			{
				this._isQp = value;
			}
		}

		public bool Is_bg
		{
			get
			{
				return this._isBg;
			}
			set
			{
				this._isBg = value;
			}
		}

		public bool Is_im
		{
			get
			{
				return this._isIm;
			}
			set
			{
				this._isIm = value;
			}
		}

		/// <summary>
		/// This is an int with no range check, and the class gives its values no meaning.
		/// </summary>
		public int walletType
		{
			get
			{
				return this._walletType;
			}
			set
			{
				this._walletType = value;
			}
		}

		/// <summary>
		/// ags and is_ags have separate backing fields, _ags and _isAgs, so they can hold different
		/// numbers.
		/// </summary>
		public int ags
		{
			get
			{
				return this._ags;
			}
			set
			{
				this._ags = value;
			}
		}

		/// <summary>
		/// Unlike the Is_ bool flags above, is_allbets through is_pgs are ints, so they can hold
		/// values other than 0 and 1.
		/// </summary>
		public int is_allbets
		{
			get
			{
				return this._isAllbets;
			}
			set
			{
				this._isAllbets = value;
			}
		}

		public int is_cq9s
		{
			get
			{
				return this._isCq9s;
			}
			set
			{
				this._isCq9s = value;
			}
		}

		public int is_ags
		{
			get
			{
				return this._isAgs;
			}
			set
			{
				this._isAgs = value;
			}
		}

		public int is_pgs
		{
			get
			{
				return this._isPgs;
			}
			set
			{
				this._isPgs = value;
			}
		}
	}
}

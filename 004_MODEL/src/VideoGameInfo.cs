/*
 * Describes one game entry as plain auto-properties. The flags ifnew, ifhot and ifrecom each pair
 * with an int sort field, newSort, hotSort and recomSort, but nothing ties a sort value to its
 * flag, so a sort number can be set while its flag is false.
 */
namespace MODEL
{
	public class VideoGameInfo
	{
		public int id
		{
			get;
			set;
		}

		public int platformId
		{
			get;
			set;
		}

		public string chineseName
		{
			get;
			set;
		}

		public string gameName
		{
			get;
			set;
		}

		public string gameType
		{
			get;
			set;
		}

		public string gameId
		{
			get;
			set;
		}

		public string gamePort
		{
			get;
			set;
		}

		public int gamePlayId
		{
			get;
			set;
		}

		public int gamePlaySort
		{
			get;
			set;
		}

		public bool ifnew
		{
			get;
			set;
		}

		public int newSort
		{
			get;
			set;
		}

		public bool ifhot
		{
			get;
			set;
		}

		public int hotSort
		{
			get;
			set;
		}

		public int allSort
		{
			get;
			set;
		}

		public bool ifrecom
		{
			get;
			set;
		}

		public int recomSort
		{
			get;
			set;
		}

		public bool Enable
		{
			get;
			set;
		}

		public string onlyImg
		{
			get;
			set;
		}
	}
}

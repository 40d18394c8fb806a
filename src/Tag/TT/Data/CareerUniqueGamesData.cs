/*
 * Serializable start and end flags per match, kept for quickplay and nested region, then
 * tournament, then match for the career.
 */
using System;
namespace Tag.TT.Data
{
	[Serializable]
	public class CareerUniqueGamesData
	{
		[Serializable]
		public struct Match
		{
			public bool start;
			public bool end;
		}
		[Serializable]
		public struct TournamentUniqueGamesData
		{
			public CareerUniqueGamesData.Match[] matches;
		}
		[Serializable]
		public struct Region
		{
			public string regionName;
			public CareerUniqueGamesData.TournamentUniqueGamesData[] tournament;
		}
		public CareerUniqueGamesData.Match[] quickplay;
		public CareerUniqueGamesData.Region[] region;
	}
}

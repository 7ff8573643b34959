/*
 * Holds club, player and language tables read from an XML text resource, and looks entries up by
 * name. ReadXml fills clubs, with their colors and player attribute maps, and fills langs. It also
 * picks the first language in the file as currentLanguage. FindClub, FindPlayer and GetLangString
 * only read that state, so ReadXml must run before any of them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;

namespace Assets.Scripts.Data
{
	public class WPData
	{
		public string currentLanguage = string.Empty;
		public List<Club> clubs = new List<Club>();
		public Dictionary<string, Lang> langs = new Dictionary<string, Lang>();

		public class Club
		{
			public Sprite logo;
			public Color color;
			public Color colorLight;
			/// <summary>
			/// For clubs, ReadXml stores only the "name" key, taken from the club_name attribute.
			/// </summary>
			public Dictionary<string, string> props = new Dictionary<string, string>();
			public List<Player> players = new List<Player>();
		}

		public class Player
		{
			public Dictionary<string, string> props = new Dictionary<string, string>();
		}

		public class Lang
		{
			public Dictionary<string, string> props = new Dictionary<string, string>();
		}
	
		/// <summary>
		/// Linear search where the first match wins. Every player must have a name attribute, or
		/// the props indexer throws KeyNotFoundException.
		/// </summary>
		public Player FindPlayer(Club club,string name)
		{
			foreach (Player player in club.players)
			{
				if (player.props["name"] == name)
					return player;
			}
			return null;
		}
	
		public Club FindClub(string name)
		{
			foreach(Club club in clubs)
			{
				if (club.props["name"] == name)
					return club;
			}
			return null;
		}
	
		public string GetLangString(string key)
		{
			// currentLanguage must be a key that ReadXml loaded. When a key has no translation the
			// key itself is returned, so GetLangString("score") yields "score".
			Lang lang = langs[currentLanguage];
			if (lang.props.ContainsKey(key))
				return lang.props[key];
			return key;
		}
	
		public void ReadXml(string fileName)
		{
			// The XML always comes from the Resources asset at Data/wp_data.
			TextAsset textAsset = (TextAsset)Resources.Load("Data/wp_data");
			string data = textAsset.text;
			XmlDocument xml = new XmlDocument();
			xml.LoadXml(data);
	
			XmlElement clubsElement = (XmlElement)xml["data"]["clubs"];
			foreach(XmlElement cd in clubsElement.ChildNodes)
			{
				Club club = new Club();
				club.props.Add ("name", cd.Attributes["club_name"].Value);
				clubs.Add(club);
				// Colors are "r;g;b" integers from 0 to 255, so "255;128;0" becomes (1, 0.502, 0,
				// 1). Any other part count leaves the field at its default Color (0, 0, 0, 0).
				string[] clubColorParts = cd.Attributes["club_color"].Value.Split(';');
				if (clubColorParts.Length == 3) {
					Color c = new Color (1.0f, 1.0f, 1.0f, 1.0f);
					c.r = Convert.ToInt32 (clubColorParts [0]) / 255.0f;
					c.g = Convert.ToInt32 (clubColorParts [1]) / 255.0f;
					c.b = Convert.ToInt32 (clubColorParts [2]) / 255.0f;
					club.color = c;
				}
				clubColorParts = cd.Attributes["club_light_color"].Value.Split(';');
				if (clubColorParts.Length == 3) {
					Color c = new Color (1.0f, 1.0f, 1.0f, 1.0f);
					c.r = Convert.ToInt32 (clubColorParts [0]) / 255.0f;
					c.g = Convert.ToInt32 (clubColorParts [1]) / 255.0f;
					c.b = Convert.ToInt32 (clubColorParts [2]) / 255.0f;
					club.colorLight = c;
				}
	
				XmlElement players = (XmlElement)cd["players"];
				foreach(var _player in players.ChildNodes)
				{
					// ChildNodes can also hold whitespace or comment nodes, so only element
					// children become players.
					if (_player is XmlElement)
					{
						Player player = new Player();
						foreach(XmlAttribute a in ((XmlElement)_player).Attributes)
						{
							// Every attribute of the player element becomes a prop under its own
							// attribute name.
							player.props.Add(a.Name,a.Value);
						}
						club.players.Add(player);
					}
				}
			}
	
			XmlElement langsElement = (XmlElement)xml["data"]["langs"];
			foreach(XmlElement cd in langsElement.ChildNodes)
			{
				Lang lang = new Lang();
				langs.Add(cd.Attributes["name"].Value,lang);
				// The first language element in document order becomes the current language.
				if (currentLanguage.Length == 0)
					currentLanguage = cd.Attributes["name"].Value;
				XmlElement tren = (XmlElement)cd["trans"];
				foreach(XmlNode nCd in tren.ChildNodes)
				{
					// Only children named "t" are translations; other nodes are skipped.
					if (nCd.Name == "t")
					{
						// For duplicate keys the first value in the file wins and later ones are
						// ignored.
						if (lang.props.ContainsKey(nCd.Attributes["key"].Value) == false)
							lang.props.Add(nCd.Attributes["key"].Value,nCd.Attributes["value"].Value);
					}
				}
			}
		}
	}
}

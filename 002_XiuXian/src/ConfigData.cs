/*
 * Defines the config tables read from spreadsheet data, plus the AttriDef and EventOptionDef value
 * types the rows use. Each Conf class is a Unity ScriptableObject that holds a serialized list of
 * its ConfData rows and the sheet and worksheet names. It exposes these rows as a read-only list
 * and as an enumerable. Each row keeps private fields that Unity serializes and that map to JSON
 * keys through JsonProperty. Its public getters are marked JsonIgnore, so Newtonsoft reads and
 * writes only the fields. Clone on every row type gives a shallow copy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Origine;


namespace XiuXian
{

	/// <summary>
	/// Four integer stats serialized under single-letter JSON keys. Each operator builds a new
	/// instance field by field and leaves both operands unchanged. A null operand throws
	/// NullReferenceException.
	/// </summary>
	[Serializable]
	public class AttriDef
	{
		[JsonProperty("F")]
		public int Face;
		[JsonProperty("S")]
		public int Smart;
		[JsonProperty("H")]
		public int Healthy;
		[JsonProperty("L")]
		public int Lucky;

		/// <summary>
		/// Example: {F=1,S=2,H=3,L=4} + {F=5,S=0,H=-1,L=2} gives {F=6,S=2,H=2,L=6}, and the same
		/// pair subtracted gives {F=-4,S=2,H=4,L=2}.
		/// </summary>
		public static AttriDef operator + (AttriDef a, AttriDef b)
		{
			var c = new AttriDef();
			c.Face = a.Face + b.Face;
			c.Smart = a.Smart + b.Smart;
			c.Healthy = a.Healthy + b.Healthy;
			c.Lucky = a.Lucky + b.Lucky;

			return c;
		}

		public static AttriDef operator - (AttriDef a, AttriDef b)
		{
			var c = new AttriDef();
			c.Face = a.Face - b.Face;
			c.Smart = a.Smart - b.Smart;
			c.Healthy = a.Healthy - b.Healthy;
			c.Lucky = a.Lucky - b.Lucky;

			return c;
		}
	}

	/// <summary>
	/// None of the three strings has an initializer, so a key missing from the JSON leaves its
	/// field null.
	/// </summary>
	[Serializable]
	public class EventOptionDef
	{
		[JsonProperty("N")]
		public string Name;
		[JsonProperty("D")]
		public string Desc;
		[JsonProperty("R")]
		public string Result;
	}

	//配置-事件
	[Serializable]
	public partial class EventsConf : ScriptableObject, IEnumerable<EventsConfData>, IConfigReference
	{
		/// <summary>
		/// Unity serializes these names with the asset but hides them in the inspector, and code
		/// reads them only through the getters.
		/// </summary>
		[SerializeField]
		[HideInInspector]
		string sheetName;
		public string SheetName { get { return sheetName; } }

		[SerializeField]
		[HideInInspector]
		string worksheetName;
		public string WorksheetName { get { return worksheetName; } }

		[SerializeField]
		List<EventsConfData> list = new List<EventsConfData>();
		/// <summary>
		/// Returns the backing list itself, typed as read-only; no copy is made.
		/// </summary>
		public IReadOnlyList<EventsConfData> List { get { return list; } }

		/// <summary>
		/// Both enumerators walk the list in order, and changing the list during a walk makes the
		/// List&lt;T&gt; enumerator throw InvalidOperationException.
		/// </summary>
		IEnumerator<EventsConfData> IEnumerable<EventsConfData>.GetEnumerator() { foreach (var item in list) yield return item; }
		/// <summary>
		/// A foreach over a variable typed as the concrete class binds to this public method, so
		/// items come out as object. Use List or the IEnumerable&lt;T&gt; interface to get typed
		/// rows.
		/// </summary>
		public IEnumerator GetEnumerator() { foreach (var item in list) yield return item; }
	}

	[Serializable]
	public partial class EventsConfData
	{
		[SerializeField]
		[JsonProperty("Id")]
		int id;
		[JsonIgnore]
		public int Id { get { return id; } }
		[JsonIgnore]
		public string Name { get { return name; } }

		[SerializeField]
		[JsonProperty("Options")]
		EventOptionDef[] options = new EventOptionDef[0];
		[JsonIgnore]
		public EventOptionDef[] Options { get { return options; } }

		[JsonIgnore]
		public int Rarity { get { return rarity; } }
		[JsonIgnore]
		public string Condition { get { return condition; } }

		[JsonIgnore]
		public string Description { get { return description; } }


		[SerializeField]
		[JsonProperty("Name")]
		string name;
		[SerializeField]
		[JsonProperty("Rarity")]
		int rarity;
		[SerializeField]
		[JsonProperty("Condition")]
		string condition;
		[SerializeField]
		[JsonProperty("Description")]
		string description;
	}

	public partial class EventsConfData
	{
		/// <summary>
		/// MemberwiseClone is shallow: the clone shares the same Options array and EventOptionDef
		/// objects, so editing them changes the original row too.
		/// </summary>
		public EventsConfData Clone() { return (EventsConfData)MemberwiseClone(); }
	}

	//配置-游戏信息
	[Serializable]
	public partial class GamesConf : ScriptableObject, IEnumerable<GamesConfData>, IConfigReference
	{
		[SerializeField]
		[HideInInspector]
		string sheetName;
		public string SheetName { get { return sheetName; } }

		[SerializeField]
		[HideInInspector]
		string worksheetName;
		public string WorksheetName { get { return worksheetName; } }

		[SerializeField]
		List<GamesConfData> list = new List<GamesConfData>();
		public IReadOnlyList<GamesConfData> List { get { return list; } }

		/// <summary>
		/// Enumerates the list in order, like EventsConf, with the same object-typed public
		/// GetEnumerator.
		/// </summary>
		IEnumerator<GamesConfData> IEnumerable<GamesConfData>.GetEnumerator() { foreach (var item in list) yield return item; }
		public IEnumerator GetEnumerator() { foreach (var item in list) yield return item; }
	}

	[Serializable]
	public partial class GamesConfData
	{
		[SerializeField]
		[JsonProperty("Id")]
		int id;
		[JsonIgnore]
		public int Id { get { return id; } }

		[JsonIgnore]
		public string Name { get { return name; } }

		[JsonIgnore]
		public string SellIcon { get { return sellIcon; } }

		[JsonIgnore]
		public string StoreIcon { get { return storeIcon; } }

		[SerializeField]
		[JsonProperty("Price")]
		PriceDef[] price = new PriceDef[0];
		[JsonIgnore]
		public PriceDef[] Price { get { return price; } }

		[JsonIgnore]
		public int Rarity { get { return rarity; } }

		[JsonIgnore]
		public string Discriptions { get { return discriptions; } }


		[SerializeField]
		[JsonProperty("Name")]
		string name;
		[SerializeField]
		[JsonProperty("SellIcon")]
		string sellIcon;
		[SerializeField]
		[JsonProperty("StoreIcon")]
		string storeIcon;
		[SerializeField]
		[JsonProperty("Rarity")]
		int rarity;
		[SerializeField]
		[JsonProperty("Discriptions")]
		string discriptions;
	}

	public partial class GamesConfData
	{
		/// <summary>
		/// Shallow copy: the Price array and its elements are shared with the original row.
		/// </summary>
		public GamesConfData Clone() { return (GamesConfData)MemberwiseClone(); }
	}
	//配置-属性
	[Serializable]
	public partial class AttrisConf : ScriptableObject, IEnumerable<AttrisConfData>, IConfigReference
	{
		/// <summary>
		/// Same layout as the other Conf classes, with the Unity attributes written in full
		/// namespace form; the behaviour is the same.
		/// </summary>
		[UnityEngine.HideInInspector]
		[UnityEngine.SerializeField]
		string sheetName;

		[UnityEngine.SerializeField]
		[UnityEngine.HideInInspector]
		string worksheetName;

		[UnityEngine.SerializeField]
		List<AttrisConfData> list = new List<AttrisConfData>();
		public IReadOnlyList<AttrisConfData> List { get { return list; } }

		public string SheetName { get { return sheetName; } }
		public string WorksheetName { get { return worksheetName; } }

		IEnumerator<AttrisConfData> IEnumerable<AttrisConfData>.GetEnumerator() { foreach (var item in list) yield return item; }
		public IEnumerator GetEnumerator() { foreach (var item in list) yield return item; }
	} 

	[Serializable]
	public partial class AttrisConfData
	{
		[JsonProperty("Id")]
		[SerializeField]
		int id;
		[JsonIgnore]
		public int Id { get { return id; } }
		[JsonProperty("Name")]
		[SerializeField]
		string name;
		[JsonIgnore]
		public string Name { get { return name; } }
		[JsonProperty("Icon")]
		[SerializeField]
		string icon;
		[JsonIgnore]
		public string Icon { get { return icon; } }
		[JsonProperty("Attribute")]
		[SerializeField]
		AttriDef attribute;
		[JsonIgnore]
		public AttriDef Attribute { get { return attribute; } }
		[JsonProperty("Description")]
		[SerializeField]
		string description;
		[JsonIgnore]
		public string Description { get { return description; } }
	}

	public partial class AttrisConfData
	{
		/// <summary>
		/// Shallow copy: clone and original share one AttriDef instance, so setting
		/// clone.Attribute.Face changes both, even though Attribute has no setter.
		/// </summary>
		public AttrisConfData Clone() { return (AttrisConfData)MemberwiseClone(); }
	}
	//配置-等级
	[Serializable]
	public partial class LevelConf : ScriptableObject, IEnumerable<LevelConfData>, IConfigReference
	{
		[UnityEngine.SerializeField]
		[UnityEngine.HideInInspector]
		string sheetName;

		[UnityEngine.SerializeField]
		[UnityEngine.HideInInspector]
		string worksheetName;

		[UnityEngine.SerializeField]
		List<LevelConfData> list = new List<LevelConfData>();
		public IReadOnlyList<LevelConfData> List { get { return list; } }

		public string SheetName { get { return sheetName; } }
		public string WorksheetName { get { return worksheetName; } }

		/// <summary>
		/// Walks the list in order; see EventsConf for how the public non-generic overload types
		/// foreach items.
		/// </summary>
		IEnumerator<LevelConfData> IEnumerable<LevelConfData>.GetEnumerator() { foreach (var item in list) yield return item; }
		public IEnumerator GetEnumerator() { foreach (var item in list) yield return item; }
	}

	[Serializable]
	public partial class LevelConfData
	{
		[JsonProperty("Id")]
		[SerializeField]
		int id;
		[JsonIgnore]
		public int Id { get { return id; } }
		[JsonProperty("Name")]
		[SerializeField]
		string name;
		[JsonIgnore]
		public string Name { get { return name; } }
		[JsonProperty("IconCheck")]
		[SerializeField]
		string iconCheck;
		[JsonIgnore]
		public string IconCheck { get { return iconCheck; } }
		[JsonProperty("IconUnCheck")]
		[SerializeField]
		string iconUnCheck;
		[JsonIgnore]
		public string IconUnCheck { get { return iconUnCheck; } }
		[JsonProperty("Level")]
		[SerializeField]
		int level;
		[JsonIgnore]
		public int Level { get { return level; } }
		[JsonProperty("Reward")]
		[SerializeField]
		int reward;
		[JsonIgnore]
		public int Reward { get { return reward; } }
		[JsonProperty("Description")]
		[SerializeField]
		string description;
		[JsonIgnore]
		public string Description { get { return description; } }
	}

	public partial class LevelConfData
	{
		/// <summary>
		/// Shallow copy, but every field is an int or an immutable string, so the copy behaves as
		/// independent.
		/// </summary>
		public LevelConfData Clone() { return (LevelConfData)MemberwiseClone(); }
	}
}

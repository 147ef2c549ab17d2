/*
 * Holds an immutable pair of left and right brightness values with a name, compared by value. The
 * static limits are not checked anywhere in this class.
 */
using System;
using System.Collections.Generic;

namespace HMD_VS1W_SettingApp
{
	/// <summary>
		/// ブライトネスプリセットクラス
		/// </summary>
		public class Preset : IEquatable<Preset>
		{
			/// <summary>
			/// 最小輝度
			/// </summary>
			public static readonly int BrightnessMin = 0;

			/// <summary>
			/// 最大輝度
			/// </summary>
			public static readonly int BrightnessMax = 100;

			/// <summary>
			/// 最小名称文字数
			/// </summary>
			public static readonly int NameLengthMin = 1;

			/// <summary>
			/// 最大名称文字数
			/// </summary>
			public static readonly int NameLengthMax = 8;

			/// <summary>
			/// Left
			/// </summary>
			public int Left { get; }

			/// <summary>
			/// Right
			/// </summary>
			public int Right { get; }

			/// <summary>
			/// Name
			/// </summary>
			public string Name { get; }

			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="left"></param>
			/// <param name="right"></param>
			/// <param name="name"></param>
			public Preset(int left, int right, string name)
			{
				// Values are stored as given, with no range or length check.
				Left = left;
				Right = right;
				Name = name;
			}
		    public override bool Equals(object obj)
			{
				// A non-Preset object casts to null, which the typed overload turns into false.
				return Equals(obj as Preset);
			}

			public bool Equals(Preset other)
			{
				// Name comparison is ordinal and case-sensitive, so "Day" and "day" differ.
				return other != null && Left == other.Left && Right == other.Right && Name == other.Name;
			}

			public override int GetHashCode()
			{
				// Overflow wraps in the default unchecked context; the same three fields feed
				// Equals, so equal presets get equal hashes.
				var hashCode = 636695011;
				hashCode = hashCode * -1521134295 + Left.GetHashCode();
				hashCode = hashCode * -1521134295 + Right.GetHashCode();
				hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Name);
				return hashCode;
			}

			public static bool operator ==(Preset preset1, Preset preset2)
			{
				// Two nulls compare equal and one null compares unequal before Equals(Preset) is
				// reached.
				return EqualityComparer<Preset>.Default.Equals(preset1, preset2);
			}

			public static bool operator !=(Preset preset1, Preset preset2)
			{
				return !(preset1 == preset2);
			}
		}
}

using System;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Markup;

namespace Torvimex.T4RDock.Mui

{
	/// <summary>
	/// Provides helper methods for multilingual interface translation.
	/// </summary>
	public class MuiHelper
	{
		/// <summary>
		/// Translates the specified text key to localized text.
		/// Uses Ac.Mui.Localization for string lookup.
		/// </summary>
		/// <param name="key">Text key to look up.</param>
		/// <param name="defaultValue">Default value if key not found.</param>
		/// <returns>The translated string.</returns>
		public static string TranslateText(string key, string defaultValue)
		{
			// The executing assembly is this helper's own assembly, not the caller's, so keys
			// resolve against this library's resources.
			return Ac.Mui.Localization.GetString(Assembly.GetExecutingAssembly(), key, defaultValue);
		}
	}
	/// <summary>
	/// Markup extension to enable XAML usage of {util:TranslateExtension Key=..., DefaultValue=...}
	/// </summary>
	public class TranslateExtension : MarkupExtension
	{
		private string _key;
		private string _defaultValue;

		/// <summary>
		/// Gets or sets the default value for translation.
		/// </summary>
		[ConstructorArgument("defaultValue")]
		public string DefaultValue
		{
			get { return _defaultValue; }
			set { _defaultValue = value; }
		}

		/// <summary>
		/// Starts empty rather than null so the concatenation adds nothing when no Postfix is set.
		/// </summary>
		private string _postfix = "";

		/// <summary>
		/// Initializes a new instance of the TranslateExtension class.
		/// </summary>
		public TranslateExtension() : base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the TranslateExtension class with key and default value.
		/// </summary>
		/// <param name="key">Translation key.</param>
		/// <param name="defaultValue">Default value.</param>
		public TranslateExtension(string key, string defaultValue) : base()
		{
			_key = key;
			_defaultValue = defaultValue;
		}

		/// <summary>
		/// Gets or sets the translation key.
		/// </summary>
		[ConstructorArgument("key")]
		public string Key
		{
			get { return _key; }
			set { _key = value; }
		}

		/// <summary>
		/// Gets or sets postfix for translation.
		/// </summary>
		[ConstructorArgument("postfix")]
		public string Postfix
		{
			get { return _postfix; }
			set { _postfix = value; }
		}

		/// <summary>
		/// Gets or sets whether to convert translated text to uppercase.
		/// </summary>
		public bool ToUpper { get; set; }

		/// <summary>
		/// Provides the translated value for XAML markup.
		/// </summary>
		/// <param name="serviceProvider">Service provider for markup target.</param>
		/// <returns>The localized string value.</returns>
		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			// Unlike TranslateText, this lookup passes no assembly, so which resource set it reads
			// depends on Ac.Mui's overload. A null DefaultValue picks the one-argument overload.
			// The postfix is appended after lookup, so "Name" translated to "Nom" with Postfix ":"
			// gives "Nom:".
			string value = _defaultValue != null ? Ac.Mui.Localization.GetString(_key, _defaultValue) + _postfix : Ac.Mui.Localization.GetString(_key) + _postfix;
			if (ToUpper)
			{
				// Runs after the postfix is added, so the postfix is capitalised too. ToUpper()
				// uses the current culture's casing rules.
				value = value.ToUpper();
			}
			return value;
		}
	}
}

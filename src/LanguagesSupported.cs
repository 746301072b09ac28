/*
 * Supported language codes (English, Spanish, German) plus a custom option.
 */
using UnityEngine;

public enum LanguagesSupported
{
	en,
	es,
	de,
	custom
}

/*
 * Holds one language's data in public fields that XmlSerializer can fill: code, name, default
 * font, debug settings, and lists of strings, sprites, packed sprites and font templates. After
 * loading, Parse formats each string's text and builds the two name lookups, which are XmlIgnore
 * and so stay null until Parse runs.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;

public class Language
{
    /// <summary>
    /// variables
    /// </summary>
    public  string                              code;
    public  string                              name;
    public  string                              defaultFont;
    public  bool                                debug;
    public  string                              debugList;
    public  bool                                debugRandom;
    public  List<string>                        ignore;
    public  List<LanguageString>                strings;
    public  List<LanguagePackedSprite>          packedSprites;
    public  List<LanguageSprite>                sprites;
    public  List<LanguageFontTemplate>          fontTemplates;
    [XmlIgnore]
    public  Dictionary<string, LanguageString>  stringDict;
    [XmlIgnore]
    public  Dictionary<string, LanguageFontTemplate>  fontTemplateDict;

    /// <summary>
    /// Constructor
    /// </summary>
    public Language() {}
    public Language(string pCode, string pName, string pDefaultFont, bool pDebug, string pDebugList, bool pDebugRandom,
                    List<LanguageString> pStrings, List<LanguagePackedSprite> pPackedSprites, 
                    List<LanguageSprite> pSprites, List<LanguageFontTemplate> pFontTemplates)
    {
        code                        = pCode;
        defaultFont                 = pDefaultFont;
        name                        = pName;
        debug                       = pDebug; 
        debugList                   = pDebugList;
        debugRandom                 = pDebugRandom;
        strings                     = pStrings;
        packedSprites               = pPackedSprites;
        sprites                     = pSprites;
        fontTemplates               = pFontTemplates;
    }

    /// <summary>
    /// Methods
    /// </summary>
    public void Parse()
    {
        // Format all strings first
        for(int i = 0; i < strings.Count; i++)
        {
            // Each valueText is replaced in place by the output of LanguageUtils.Format_Output, so
            // the dictionary built next points at already formatted entries.
            strings[i].valueText = LanguageUtils.Format_Output(strings[i].valueText);
        }

        // Both lists must be non-null, since Count is read before any entry.
        stringDict = new Dictionary<string, LanguageString>(strings.Count);
        for(int i = 0; i < strings.Count; i++)
        {
            // The indexer lets a later string with the same name overwrite an earlier one instead
            // of throwing as Add would; a null name still throws.
            stringDict[strings[i].name] = strings[i];
        }

        fontTemplateDict = new Dictionary<string, LanguageFontTemplate>(fontTemplates.Count);
        for(int i = 0; i < fontTemplates.Count; i++)
        {
            // Same rule for templates: the last one with a given name wins.
            fontTemplateDict[fontTemplates[i].name] = fontTemplates[i];
        }
    }

    public override string ToString()
    {
        // Reads Count on strings, packedSprites and sprites, so all three must be set.
        return "Code=" + code + ", Name=" + name + ", String Count=" + strings.Count + ", Packed Sprite Count=" + packedSprites.Count + ", Sprite Count=" + sprites.Count;
    }

}

/*
 * Named text layout settings read from XML: size, character and line spacing, a multi-line flag,
 * maximum width, font name and an X, Y position, looked up by name through
 * Language.fontTemplateDict.
 */
using UnityEngine;
using System.Xml.Serialization;

public class LanguageFontTemplate
{
    /// <summary>
    /// variables
    /// </summary>
    public string   name;
    public float    fontSize;
    public float    fontSpacing;
    public float    lineSpacing;
    public bool     multiLine;
    public float    maxWidth;
    public string   fontName;
    public float    X;
    public float    Y;
    /// <summary>
    /// XmlIgnore keeps origenSaved and origen out of the XML, so after loading they start as false
    /// and zero and hold runtime state only.
    /// </summary>
    [XmlIgnore]
    public bool     origenSaved;
    [XmlIgnore]
    public Vector2  origen;

    /// <summary>
    /// Constructors
    /// </summary>
    public LanguageFontTemplate() { }
    public LanguageFontTemplate(string pName, float pFontSize, float pFontSpacing, float pLineSpacing, bool pMultiLine, float pMaxWidth, string pFontName, float pX, float pY)
    {
        name            = pName;
        fontSize        = pFontSize;
        fontSpacing     = pFontSpacing;
        lineSpacing     = pLineSpacing;
        multiLine       = pMultiLine;
        maxWidth        = pMaxWidth;
        fontName        = pFontName;
        X               = pX;
        Y               = pY;
    }

}

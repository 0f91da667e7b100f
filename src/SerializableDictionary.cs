/*
 * Lets a Dictionary round-trip through XmlSerializer by writing each entry as a
 * SerializableDictionary element holding key and value elements, and by reading that layout back.
 * Keys and values each use their own XmlSerializer, so both types must be XML-serializable.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
{
    //如果类有继承父类，就得这样写父类的构造函数: base() 
    public SerializableDictionary()
        : base()
    {
    }

    public void WriteXml(XmlWriter write)
    {
        XmlSerializer keySer = new XmlSerializer(typeof(TKey));
        XmlSerializer valueSer = new XmlSerializer(typeof(TValue));

        foreach (KeyValuePair<TKey, TValue> item in this)
        {
            write.WriteStartElement("SerializableDictionary");
            write.WriteStartElement("key");
            keySer.Serialize(write, item.Key);
            write.WriteEndElement();

            write.WriteStartElement("value");
            valueSer.Serialize(write, item.Value);
            write.WriteEndElement();
            write.WriteEndElement();
        }
    }

    public void ReadXml(XmlReader reader)
    {
        // An empty wrapper element has no end tag, so after stepping past it there is nothing to
        // read and no ReadEndElement call is made.
        bool wasEmpty = reader.IsEmptyElement;
        reader.Read();
        if (wasEmpty) return;
        XmlSerializer keySer = new XmlSerializer(typeof(TKey));
        XmlSerializer valueSer = new XmlSerializer(typeof(TValue));

        while (reader.NodeType != XmlNodeType.EndElement)
        {
            reader.ReadStartElement("SerializableDictionary");
            reader.ReadStartElement("key");
            TKey key = (TKey)keySer.Deserialize(reader);
            reader.ReadEndElement();
            reader.ReadStartElement("value");
            TValue value = (TValue)valueSer.Deserialize(reader);
            reader.ReadEndElement();
            reader.ReadEndElement();
            // Add throws on a key that is already present, including one read earlier from the
            // same XML.
            this.Add(key, value);
            // Skips whitespace so the loop test sees either the next entry or the wrapper's end
            // tag.
            reader.MoveToContent();
        }
        reader.ReadEndElement();
    }

    public XmlSchema GetSchema()
    {
        return null;
    }
}

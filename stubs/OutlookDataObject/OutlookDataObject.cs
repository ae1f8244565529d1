// Stand-in for iwantedue's OutlookDataObject: reads the names and contents of virtual files (mails dragged out of a mail client) from the wrapped data object's formats.
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace iwantedue.Windows.Forms
{
    /// <summary>
    /// In this stub FileContents is whatever stream or stream array the wrapped object already
    /// holds, and names may already be a string array. The real class reads each file's content by
    /// index from the COM data object.
    /// </summary>
    public class OutlookDataObject : IDataObject
    {
        private const int DescriptorSizeW = 592;
        private const int DescriptorSizeA = 332;
        private const int NameOffset = 72;
        private const int NameLength = 260;

        private readonly IDataObject m_data;

        public OutlookDataObject(IDataObject dataObject)
        {
            m_data = dataObject;
        }

        public object GetData(string format)
        {
            switch (format)
            {
                case "FileGroupDescriptorW":
                    return readNames("FileGroupDescriptorW", true);
                case "FileGroupDescriptor":
                case "FileGroupDescriptorA":
                    return readNames("FileGroupDescriptor", false) ?? readNames("FileGroupDescriptorA", false);
                case "FileContents":
                    return readContents();
                default:
                    return m_data.GetData(format);
            }
        }

        /// <summary>
        /// autoConvert is ignored here for every format, while the real class passes it on to the
        /// wrapped object for formats it does not handle itself.
        /// </summary>
        public object GetData(string format, bool autoConvert)
        {
            return GetData(format);
        }

        public object GetData(Type format)
        {
            return m_data.GetData(format);
        }

        public bool GetDataPresent(string format)
        {
            return m_data.GetDataPresent(format);
        }

        public bool GetDataPresent(string format, bool autoConvert)
        {
            return m_data.GetDataPresent(format, autoConvert);
        }

        public bool GetDataPresent(Type format)
        {
            return m_data.GetDataPresent(format);
        }

        public string[] GetFormats()
        {
            return m_data.GetFormats();
        }

        public string[] GetFormats(bool autoConvert)
        {
            return m_data.GetFormats(autoConvert);
        }

        public void SetData(object data)
        {
            m_data.SetData(data);
        }

        public void SetData(string format, object data)
        {
            m_data.SetData(format, data);
        }

        public void SetData(string format, bool autoConvert, object data)
        {
            m_data.SetData(format, autoConvert, data);
        }

        public void SetData(Type format, object data)
        {
            m_data.SetData(format, data);
        }

        private string[] readNames(string format, bool unicode)
        {
            if (!m_data.GetDataPresent(format))
                return null;
            object value = m_data.GetData(format);
            if (value is string[])
                return (string[])value;
            MemoryStream stream = value as MemoryStream;
            if (stream == null)
                return null;

            byte[] bytes = stream.ToArray();
            int count = (int)BitConverter.ToUInt32(bytes, 0);
            int recordSize = unicode ? DescriptorSizeW : DescriptorSizeA;
            string[] names = new string[count];
            for (int i = 0; i < count; i++)
            {
                int offset = 4 + i * recordSize + NameOffset;
                string name = unicode
                    ? Encoding.Unicode.GetString(bytes, offset, NameLength * 2)
                    : Encoding.Default.GetString(bytes, offset, NameLength);
                int end = name.IndexOf('\0');
                names[i] = end >= 0 ? name.Substring(0, end) : name;
            }
            return names;
        }

        private MemoryStream[] readContents()
        {
            object value = m_data.GetDataPresent("FileContents") ? m_data.GetData("FileContents") : null;
            if (value is MemoryStream[])
                return (MemoryStream[])value;
            if (value is MemoryStream)
                return new MemoryStream[] { (MemoryStream)value };
            return null;
        }
    }
}

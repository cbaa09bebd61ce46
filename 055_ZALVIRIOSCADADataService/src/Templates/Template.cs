/*
 * Holds a named pair of formats, one for the message and one for the topic. Both formats are
 * created on first read when none was set. It also keeps the obsolete string-and-symbol settings
 * so that older data can be turned into custom formats by TemplateCompatible. Property setters on
 * the obsolete fields notify only on actual change.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Object;
using System;

namespace ZALVIRIO.SCADA.DataService.Templates
{
    public class Template : BaseObject
    {
        #region 属性
        private string _messageString = string.Empty;
        /// <summary>
        /// 消息模板
        /// </summary>  
        [Obsolete]
        public string MessageString
        {
            get => _messageString;
            set
            {
                if (_messageString != value)
                {
                    _messageString = value;
                    OnPropertyChanged(nameof(MessageString));
                }
            }
        }
        private string _topicString = string.Empty;
        /// <summary>
        /// 主题模板
        /// </summary>
        [Obsolete]
        public string TopicString
        {
            get => _topicString;
            set
            {
                if (_topicString != value)
                {
                    _topicString = value;
                    OnPropertyChanged(nameof(TopicString));
                }
            }
        }
        private char _messageSplitSymbol = '/';
        [Obsolete]
        public char MessageSplitSymbol
        {
            get => _messageSplitSymbol;
            set
            {
                if (value != _messageSplitSymbol)
                {
                    _messageSplitSymbol = value;
                    OnPropertyChanged(nameof(MessageSplitSymbol));
                }
            }
        }
        private char _keyValueSymbol = '#';
        [Obsolete]
        public char KeyValueSymbol
        {
            get => _keyValueSymbol;
            set
            {
                if (value != _keyValueSymbol)
                {
                    _keyValueSymbol = value;
                    OnPropertyChanged(nameof(KeyValueSymbol));
                }
            }
        }
        private char _variableSymbol = '$';//固定为$，不要修改代码
        [Obsolete]
        public char VariableSymbol
        {
            get => _variableSymbol;
            set
            {
                if (value != _variableSymbol)
                {
                    _variableSymbol = value;
                    OnPropertyChanged(nameof(VariableSymbol));
                }
            }
        }

        
        #endregion

        #region 属性

        /// <summary>
        /// Gives "&lt;parent full name&gt;.Templates.&lt;Name&gt;", or just Name when there is no
        /// parent; for example, parent "P1" and name "T" give "P1.Templates.T".
        /// </summary>
        [JsonIgnore]
        public override string FullName
        {
            get
            {
                if (Parent != null)
                    return Parent.FullName + ".Templates." + Name;
                return Name;
            }

        }

        private IFormat _messageFormat;

        /// <summary>
        /// Reading this property with no value set creates and keeps a JsonFormat, so the backing
        /// field is never null afterwards.
        /// </summary>
        public IFormat MessageTemplate
        {
            get => _messageFormat ?? (_messageFormat = new JsonFormat());
            set => _messageFormat = value;
        }

        private IFormat _topicFormat;

        /// <summary>
        /// Reading this property with no value set creates and keeps a CustomFormat.
        /// </summary>
        public IFormat TopicTemplate
        {
            get => _topicFormat ?? (_topicFormat = new CustomFormat());
            set => _topicFormat = value;
        }

        /// <summary>
        /// Converts the obsolete TopicString and MessageString into CustomFormat objects carrying
        /// the obsolete symbols, but only while no format is set and the string is non-empty.
        /// </summary>
        public void TemplateCompatible()
        {
            // Tests the backing field instead of the property, because the getter would create a
            // default format and block the conversion. For the same reason, reading either
            // template property before this call leaves the obsolete strings unused.
            if (_topicFormat == null && !string.IsNullOrEmpty(TopicString))
            {
                TopicTemplate = new CustomFormat()
                {
                    Format = TopicString,
                    MessageSplitSymbol = MessageSplitSymbol,
                    KeyValueSymbol = KeyValueSymbol,
                    VariableSymbol = VariableSymbol,
                    FormatType = FormatType.Custom,
                };
            }

            if (_messageFormat == null && !string.IsNullOrEmpty(MessageString))
            {
                MessageTemplate = new CustomFormat()
                {
                    Format = MessageString,
                    MessageSplitSymbol = MessageSplitSymbol,
                    KeyValueSymbol = KeyValueSymbol,
                    VariableSymbol = VariableSymbol,
                    FormatType = FormatType.Custom,
                };
            }
        }
        #endregion


    }
}

/*
 * Turns a view model into indented text and numbers each listed item in the order it is written.
 * The same objects are kept in Items, so Host can turn a number a person types back into the
 * object. The constructor writes a heading and then walks public properties recursively. Plain
 * values print inline, sequences list their items, groups with a Key nest their members, and other
 * objects expand two levels deep before only their label is shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace ElviLia.Example
{
    /// <summary>
    /// A page as a person reads it: its view model's type and public properties, listed items numbered by name.
    /// </summary>
    public class PageText
    {
        private readonly StringBuilder _text = new StringBuilder();
        private readonly List<object> _items = new List<object>();

        public PageText(object viewModel, Uri source)
        {
            _text.AppendLine("== " + viewModel.GetType().Name + " (" + source + ")");
            // Top-level properties start one indent step (two spaces) in, at depth 0.
            Properties(viewModel, 1, 0);
        }

        public List<object> Items
        {
            get { return _items; }
        }

        public override string ToString()
        {
            return _text.ToString();
        }

        private void Properties(object value, int indent, int depth)
        {
            // Indexers are skipped because GetValue without index arguments would throw for them.
            foreach (var property in value.GetType().GetProperties().Where(e => e.GetIndexParameters().Length == 0))
            {
                Property(property.Name, property.GetValue(value), indent, depth);
            }
        }

        private void Property(string name, object value, int indent, int depth)
        {
            var line = new string(' ', indent * 2) + name + ":";
            // Plain is tested before IEnumerable so that a string prints as text rather than being
            // listed character by character.
            if (IsPlain(value))
            {
                _text.AppendLine(line + " " + Text(value));
            }
            else if (value is IEnumerable)
            {
                _text.AppendLine(line);
                foreach (var item in (IEnumerable)value)
                {
                    Item(item, indent + 1);
                }
            }
            else if (depth < 2)
            {
                _text.AppendLine(line);
                Properties(value, indent + 1, depth + 1);
            }
            else
            {
                _text.AppendLine(line + " " + Label(value));
            }
        }

        private void Item(object item, int indent)
        {
            var pad = new string(' ', indent * 2);
            // A nested sequence is treated as a group. Its Key heads it, or its label when it has
            // no Key, and its members are listed one step further in and numbered on the same
            // count.
            if (item is IEnumerable && !(item is string))
            {
                var key = item.GetType().GetProperty("Key");
                _text.AppendLine(pad + (key == null ? Label(item) : Text(key.GetValue(item))) + ":");
                foreach (var child in (IEnumerable)item)
                {
                    Item(child, indent + 1);
                }
                return;
            }
            // Numbering runs across the whole page: if the first list holds three items, the first
            // item of the next list is 4.
            _items.Add(item);
            _text.AppendLine(pad + _items.Count + ". " + Label(item));
        }

        private static bool IsPlain(object value)
        {
            return value == null || value is string || value is Uri || value is DateTime || value is DateTimeOffset
                   || value.GetType().IsPrimitive || value.GetType().IsEnum;
        }

        private static string Text(object value)
        {
            if (value is DateTime)
            {
                // Dates use a fixed invariant format, so the output does not depend on the
                // machine's culture.
                return ((DateTime)value).ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
            }
            return value == null ? "null" : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static string Label(object item)
        {
            // Name is preferred over Title; when an item has neither, its own text is used.
            var name = item.GetType().GetProperty("Name") ?? item.GetType().GetProperty("Title");
            return Text(name == null ? item : name.GetValue(item));
        }
    }
}

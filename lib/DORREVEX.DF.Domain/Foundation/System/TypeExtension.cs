using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace System
{
    public static class TypeExtension
    {
        public static string ToSafeString(this object value)
        {
            return value == null ? string.Empty : value.ToString();
        }

        public static bool IsNullOrEmptyOrWhiteSpace(this string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }

        /// <summary>
        /// Null or without items (an empty string too).
        /// </summary>
        public static bool IsInvalid(this IEnumerable source)
        {
            // Reads at most one item, but for a lazy sequence that still starts its work.
            return source == null || !source.GetEnumerator().MoveNext();
        }

        public static bool IsInvalid<T>(this IEnumerable<T> source)
        {
            return source == null || !source.Any();
        }

        public static bool IsValid(this IEnumerable source)
        {
            return !source.IsInvalid();
        }

        public static object FindFirst(this IEnumerable source)
        {
            return source?.Cast<object>().FirstOrDefault();
        }

        public static Type GetFirstItemType(this IEnumerable source)
        {
            return source.FindFirst()?.GetType();
        }

        /// <summary>
        /// A null source gives null, not an empty list; an item that is not T throws
        /// InvalidCastException.
        /// </summary>
        public static List<T> ConvertAll<T>(this IEnumerable source)
        {
            return source?.Cast<T>().ToList();
        }

        public static void AddRange<T>(this ICollection<T> target, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                target.Add(item);
            }
        }

        /// <summary>
        /// Copies the bytes into an array of the given length, cut or padded with zeros.
        /// </summary>
        public static byte[] LenthTo(this byte[] bytes, int length)
        {
            var result = new byte[length];
            // Example: length 4 from {1,2,3,4,5,6} gives {1,2,3,4}; from {1,2} it gives {1,2,0,0}.
            // A negative length throws.
            Array.Copy(bytes, result, Math.Min(bytes.Length, length));
            return result;
        }

        /// <summary>
        /// Copies the source, from its position on, to the end of the target.
        /// </summary>
        public static void Append(this Stream target, Stream source)
        {
            // The target must be seekable; the source is read from its current position, not
            // rewound.
            target.Seek(0, SeekOrigin.End);
            source.CopyTo(target);
        }

        /// <summary>
        /// Removes the given ending once, if the text ends with it.
        /// </summary>
        public static string TrimEnd(this string value, string end, StringComparison comparison)
        {
            // Example: "a.log.log" with ".log" gives "a.log"; an empty end leaves the text
            // unchanged.
            return value.EndsWith(end, comparison) ? value.Substring(0, value.Length - end.Length) : value;
        }
    }

    public static class Singleton<T> where T : new()
    {
        /// <summary>
        /// Lazy's default mode creates one T even when several threads call first; new T()
        /// elsewhere still makes other instances.
        /// </summary>
        private static readonly Lazy<T> _Instance = new Lazy<T>(() => new T());

        public static T GetInstance()
        {
            return _Instance.Value;
        }
    }

    public enum EnumHttpMode
    {
        Get
    }

    public enum MirrorType
    {
        DD,
        E01,
        AFF,
        Mirror
    }

    public enum VerifyType
    {
        None,
        MD5,
        SHA,
        SHA1,
        SHA2,
        /// <summary>
        /// These aliases equal None (0); ToString on that value may give any of the three names.
        /// </summary>
        NONE = None,
        VerifyNone = None
    }
}

namespace System.Linq
{
    public static class ForEachExtension
    {
        /// <summary>
        /// Runs at once over the whole source.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
            {
                action(item);
            }
        }
    }
}

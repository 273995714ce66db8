// Stand-in for the Java side of Mono.Android (Java.Lang, Java.IO, Java.Util), which exists only
// with an Android SDK: objects wrap .NET values and convert from string and int as Xamarin's do;
// Java exceptions are .NET exceptions.
using System.Collections;
using System.Collections.Generic;

namespace Java.Lang
{
    public interface IIterable : IEnumerable
    {
    }

    public class Object : System.IDisposable
    {
        readonly object value;

        public Object()
        {
        }

        Object(object value)
        {
            this.value = value;
        }

        public static implicit operator Object(string value) => value == null ? null : new Object(value);
        public static implicit operator Object(int value) => new Object(value);

        public override string ToString() => value?.ToString() ?? base.ToString();

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Disposing releases nothing in this stub, whereas Mono.Android's Object releases its Java
        /// peer.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public class Throwable : System.Exception
    {
        public Throwable(string message) : base(message)
        {
        }
    }

    public class IllegalArgumentException : Throwable
    {
        public IllegalArgumentException(string message) : base(message)
        {
        }
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }

    public class FileNotFoundException : Java.Lang.Throwable
    {
        public FileNotFoundException(string message) : base(message)
        {
        }
    }
}

namespace Java.Util
{
    public class ArrayList : Java.Lang.Object, Java.Lang.IIterable
    {
        readonly List<object> items = new List<object>();

        public ArrayList(ICollection collection)
        {
            if (collection == null)
                throw new System.NullReferenceException("Attempt to invoke a method on a null collection");
            foreach (var item in collection)
                items.Add(item);
        }

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }
}

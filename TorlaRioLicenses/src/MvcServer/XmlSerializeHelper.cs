/*
 * Static helpers that turn DataContract-serialized objects into strings or streams and back.
 */
using System.IO;
using System.Runtime.Serialization;

namespace TorlaRio.Licenses.MvcServer
{
	internal static class XmlSerializeHelper
	{
		#region Methods

		/// <summary>
		/// Builds the serializer for T while obj is typed as object, so obj must be serializable as
		/// T.
		/// </summary>
		public static string GetStringFromObject<T>( object obj )
		{
			var serializer = new DataContractSerializer( typeof( T ) );
			string result = string.Empty;

			var stream = new MemoryStream();
			serializer.WriteObject( stream, obj );
			stream.Flush();
			// Rewinds after writing; without this ReadToEnd would start at the end and return an
			// empty string.
			stream.Position = 0;
			var streamReader = new StreamReader( stream );
			result = streamReader.ReadToEnd();
			streamReader.Close();
			stream.Close();

			return result;
		}

		public static T GetObjectFromString<T>( string str) where T : class
		{
			var stream = new MemoryStream();
			var writer = new StreamWriter( stream );
			writer.Write( str );
			// Flush pushes the buffered text into the stream before rewinding, or the serializer
			// would see no bytes.
			writer.Flush();
			stream.Position = 0;

			var serializer = new DataContractSerializer( typeof( T ) );
			
			// The as cast yields null rather than throwing when the result is not a T.
			return serializer.ReadObject( stream ) as T;
		}

		public static T GetObjectFromStream<T>(Stream stream)
		{
			var serializer = new DataContractSerializer( typeof( T ) );
			// Reads from the stream's current position; the direct cast throws if the result is
			// not a T.
			return ( T )serializer.ReadObject( stream );
		}

		public static void StreamObject<T>( Stream stream, T obj )
		{
			var serializer = new DataContractSerializer( typeof( T ) );
			serializer.WriteObject( stream, obj );
		}

		public static void StreamObjectAndClose<T>( Stream stream, T obj )
		{
			StreamObject<T>( stream, obj );
			stream.Flush();
			// Closes the stream passed in, so the caller cannot use it afterwards.
			stream.Close();
		}

		#endregion
	}
}

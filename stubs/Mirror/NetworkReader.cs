// Stand-in for Mirror's NetworkReader (the Mirror package is not available here): reads back what
// NetworkWriter wrote, the static Reader<T> table that GeneratedNetworkCode fills, and the Read* extensions
// it registers. NetworkIdentity/NetworkBehaviour references are found again among the spawned objects.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace Mirror
{
    /// <summary>The reader of each type, filled by GeneratedNetworkCode.InitReadWriters.</summary>
    public static class Reader<T>
    {
        public static Func<NetworkReader, T> read;
    }

    public class NetworkReader
    {
        private ArraySegment<byte> buffer;

        public int Position;

        public NetworkReader(byte[] bytes)
        {
            buffer = new ArraySegment<byte>(bytes);
        }

        public NetworkReader(ArraySegment<byte> segment)
        {
            buffer = segment;
        }

        public int Remaining => buffer.Count - Position;

        public int Capacity => buffer.Count;

        public void SetBuffer(byte[] bytes)
        {
            buffer = new ArraySegment<byte>(bytes);
            Position = 0;
        }

        public void SetBuffer(ArraySegment<byte> segment)
        {
            buffer = segment;
            Position = 0;
        }

        /// <summary>The next count bytes, as a segment of the buffer.</summary>
        public ArraySegment<byte> ReadBytesSegment(int count)
        {
            if (count < 0 || Remaining < count)
            {
                throw new EndOfStreamException($"ReadBytesSegment can't read {count} bytes because it would read past the end of the stream. {ToString()}");
            }
            ArraySegment<byte> result = new ArraySegment<byte>(buffer.Array, buffer.Offset + Position, count);
            Position += count;
            return result;
        }

        public byte[] ReadBytes(byte[] bytes, int count)
        {
            if (count > bytes.Length)
            {
                throw new EndOfStreamException($"ReadBytes can't read {count} + bytes because the passed byte[] only has length {bytes.Length}");
            }
            ArraySegment<byte> data = ReadBytesSegment(count);
            Array.Copy(data.Array, data.Offset, bytes, 0, count);
            return bytes;
        }

        internal ReadOnlySpan<byte> take(int count)
        {
            return ReadBytesSegment(count).AsSpan();
        }

        /// <summary>Reads a value through the reader registered in Reader&lt;T&gt;.</summary>
        public T Read<T>()
        {
            Func<NetworkReader, T> readerDelegate = Reader<T>.read;
            if (readerDelegate == null)
            {
                Debug.LogError($"No reader found for {typeof(T)}. Use a type supported by Mirror or define a custom reader extension for {typeof(T)}.");
                return default;
            }
            return readerDelegate(this);
        }

        public override string ToString()
        {
            return $"[{BitConverter.ToString(buffer.Array ?? Array.Empty<byte>(), buffer.Offset, buffer.Count)} @ {Position}/{Capacity}]";
        }
    }

    public static class NetworkReaderExtensions
    {
        private static readonly UTF8Encoding encoding = new UTF8Encoding(false, true);

        public static byte ReadByte(this NetworkReader reader)
        {
            return reader.take(1)[0];
        }

        public static byte? ReadByteNullable(this NetworkReader reader)
        {
            return readNullable(reader, ReadByte);
        }

        public static sbyte ReadSByte(this NetworkReader reader)
        {
            return (sbyte)reader.ReadByte();
        }

        public static sbyte? ReadSByteNullable(this NetworkReader reader)
        {
            return readNullable(reader, ReadSByte);
        }

        public static char ReadChar(this NetworkReader reader)
        {
            return (char)reader.ReadUShort();
        }

        public static char? ReadCharNullable(this NetworkReader reader)
        {
            return readNullable(reader, ReadChar);
        }

        public static bool ReadBool(this NetworkReader reader)
        {
            return reader.ReadByte() != 0;
        }

        public static bool? ReadBoolNullable(this NetworkReader reader)
        {
            return readNullable(reader, ReadBool);
        }

        public static short ReadShort(this NetworkReader reader)
        {
            return BitConverter.ToInt16(reader.take(2));
        }

        public static short? ReadShortNullable(this NetworkReader reader)
        {
            return readNullable(reader, ReadShort);
        }

        public static ushort ReadUShort(this NetworkReader reader)
        {
            return BitConverter.ToUInt16(reader.take(2));
        }

        public static ushort? ReadUShortNullable(this NetworkReader reader)
        {
            return readNullable(reader, ReadUShort);
        }

        public static int ReadInt(this NetworkReader reader)
        {
            return BitConverter.ToInt32(reader.take(4));
        }

        public static int? ReadIntNullable(this NetworkReader reader)
        {
            return readNullable(reader, ReadInt);
        }

        public static uint ReadUInt(this NetworkReader reader)
        {
            return BitConverter.ToUInt32(reader.take(4));
        }

        public static uint? ReadUIntNullable(this NetworkReader reader)
        {
            return readNullable(reader, ReadUInt);
        }

        public static long ReadLong(this NetworkReader reader)
        {
            return BitConverter.ToInt64(reader.take(8));
        }

        public static long? ReadLongNullable(this NetworkReader reader)
        {
            return readNullable(reader, ReadLong);
        }

        public static ulong ReadULong(this NetworkReader reader)
        {
            return BitConverter.ToUInt64(reader.take(8));
        }

        public static ulong? ReadULongNullable(this NetworkReader reader)
        {
            return readNullable(reader, ReadULong);
        }

        public static float ReadFloat(this NetworkReader reader)
        {
            return BitConverter.ToSingle(reader.take(4));
        }

        public static float? ReadFloatNullable(this NetworkReader reader)
        {
            return readNullable(reader, ReadFloat);
        }

        public static double ReadDouble(this NetworkReader reader)
        {
            return BitConverter.ToDouble(reader.take(8));
        }

        public static double? ReadDoubleNullable(this NetworkReader reader)
        {
            return readNullable(reader, ReadDouble);
        }

        public static decimal ReadDecimal(this NetworkReader reader)
        {
            return new decimal(new[] { reader.ReadInt(), reader.ReadInt(), reader.ReadInt(), reader.ReadInt() });
        }

        public static decimal? ReadDecimalNullable(this NetworkReader reader)
        {
            return readNullable(reader, ReadDecimal);
        }

        public static string ReadString(this NetworkReader reader)
        {
            ushort size = reader.ReadUShort();
            if (size == 0)
            {
                return null;
            }
            // Mirror also throws when this byte count is above its maximum string length. This
            // stub has no such limit and reads any length the buffer holds.
            ArraySegment<byte> data = reader.ReadBytesSegment(size - 1);
            return encoding.GetString(data.Array, data.Offset, data.Count);
        }

        public static byte[] ReadBytes(this NetworkReader reader, int count)
        {
            return reader.ReadBytes(new byte[count], count);
        }

        public static byte[] ReadBytesAndSize(this NetworkReader reader)
        {
            uint count = reader.ReadUInt();
            return count == 0 ? null : reader.ReadBytes(checked((int)(count - 1u)));
        }

        public static ArraySegment<byte> ReadArraySegmentAndSize(this NetworkReader reader)
        {
            uint count = reader.ReadUInt();
            return count == 0 ? default : reader.ReadBytesSegment(checked((int)(count - 1u)));
        }

        public static Vector2 ReadVector2(this NetworkReader reader)
        {
            return new Vector2(reader.ReadFloat(), reader.ReadFloat());
        }

        public static Vector2? ReadVector2Nullable(this NetworkReader reader)
        {
            return readNullable(reader, ReadVector2);
        }

        public static Vector3 ReadVector3(this NetworkReader reader)
        {
            return new Vector3(reader.ReadFloat(), reader.ReadFloat(), reader.ReadFloat());
        }

        public static Vector3? ReadVector3Nullable(this NetworkReader reader)
        {
            return readNullable(reader, ReadVector3);
        }

        public static Vector4 ReadVector4(this NetworkReader reader)
        {
            return new Vector4(reader.ReadFloat(), reader.ReadFloat(), reader.ReadFloat(), reader.ReadFloat());
        }

        public static Vector4? ReadVector4Nullable(this NetworkReader reader)
        {
            return readNullable(reader, ReadVector4);
        }

        public static Vector2Int ReadVector2Int(this NetworkReader reader)
        {
            return new Vector2Int(reader.ReadInt(), reader.ReadInt());
        }

        public static Vector2Int? ReadVector2IntNullable(this NetworkReader reader)
        {
            return readNullable(reader, ReadVector2Int);
        }

        public static Vector3Int ReadVector3Int(this NetworkReader reader)
        {
            return new Vector3Int(reader.ReadInt(), reader.ReadInt(), reader.ReadInt());
        }

        public static Vector3Int? ReadVector3IntNullable(this NetworkReader reader)
        {
            return readNullable(reader, ReadVector3Int);
        }

        public static Color ReadColor(this NetworkReader reader)
        {
            return new Color(reader.ReadFloat(), reader.ReadFloat(), reader.ReadFloat(), reader.ReadFloat());
        }

        public static Color? ReadColorNullable(this NetworkReader reader)
        {
            return readNullable(reader, ReadColor);
        }

        public static Color32 ReadColor32(this NetworkReader reader)
        {
            return new Color32(reader.ReadByte(), reader.ReadByte(), reader.ReadByte(), reader.ReadByte());
        }

        public static Color32? ReadColor32Nullable(this NetworkReader reader)
        {
            return readNullable(reader, ReadColor32);
        }

        public static Quaternion ReadQuaternion(this NetworkReader reader)
        {
            return new Quaternion(reader.ReadFloat(), reader.ReadFloat(), reader.ReadFloat(), reader.ReadFloat());
        }

        public static Quaternion? ReadQuaternionNullable(this NetworkReader reader)
        {
            return readNullable(reader, ReadQuaternion);
        }

        public static Rect ReadRect(this NetworkReader reader)
        {
            return new Rect(reader.ReadFloat(), reader.ReadFloat(), reader.ReadFloat(), reader.ReadFloat());
        }

        public static Rect? ReadRectNullable(this NetworkReader reader)
        {
            return readNullable(reader, ReadRect);
        }

        public static Plane ReadPlane(this NetworkReader reader)
        {
            return new Plane(reader.ReadVector3(), reader.ReadFloat());
        }

        public static Plane? ReadPlaneNullable(this NetworkReader reader)
        {
            return readNullable(reader, ReadPlane);
        }

        public static Ray ReadRay(this NetworkReader reader)
        {
            return new Ray(reader.ReadVector3(), reader.ReadVector3());
        }

        public static Ray? ReadRayNullable(this NetworkReader reader)
        {
            return readNullable(reader, ReadRay);
        }

        public static LayerMask ReadLayerMask(this NetworkReader reader)
        {
            return new LayerMask { value = reader.ReadInt() };
        }

        public static LayerMask? ReadLayerMaskNullable(this NetworkReader reader)
        {
            return readNullable(reader, ReadLayerMask);
        }

        public static Matrix4x4 ReadMatrix4x4(this NetworkReader reader)
        {
            Matrix4x4 value = new Matrix4x4();
            for (int i = 0; i < 16; i++)
            {
                value[i] = reader.ReadFloat();
            }
            return value;
        }

        public static Matrix4x4? ReadMatrix4x4Nullable(this NetworkReader reader)
        {
            return readNullable(reader, ReadMatrix4x4);
        }

        public static Guid ReadGuid(this NetworkReader reader)
        {
            return new Guid(reader.take(16));
        }

        public static Guid? ReadGuidNullable(this NetworkReader reader)
        {
            return readNullable(reader, ReadGuid);
        }

        public static DateTime ReadDateTime(this NetworkReader reader)
        {
            return DateTime.FromOADate(reader.ReadDouble());
        }

        public static DateTime? ReadDateTimeNullable(this NetworkReader reader)
        {
            return readNullable(reader, ReadDateTime);
        }

        public static NetworkIdentity ReadNetworkIdentity(this NetworkReader reader)
        {
            uint netId = reader.ReadUInt();
            return netId == 0 ? null : findSpawned(netId);
        }

        public static NetworkBehaviour ReadNetworkBehaviour(this NetworkReader reader)
        {
            uint netId = reader.ReadUInt();
            if (netId == 0)
            {
                return null;
            }
            byte componentIndex = reader.ReadByte();
            NetworkIdentity identity = findSpawned(netId);
            if (identity == null)
            {
                return null;
            }
            NetworkBehaviour[] behaviours = identity.NetworkBehaviours;
            return componentIndex < behaviours.Length ? behaviours[componentIndex] : null;
        }

        public static T ReadNetworkBehaviour<T>(this NetworkReader reader) where T : NetworkBehaviour
        {
            return reader.ReadNetworkBehaviour() as T;
        }

        public static NetworkBehaviourSyncVar ReadNetworkBehaviourSyncVar(this NetworkReader reader)
        {
            uint netId = reader.ReadUInt();
            byte componentIndex = netId != 0 ? reader.ReadByte() : (byte)0;
            return new NetworkBehaviourSyncVar(netId, componentIndex);
        }

        public static Transform ReadTransform(this NetworkReader reader)
        {
            NetworkIdentity identity = reader.ReadNetworkIdentity();
            return identity != null ? identity.transform : null;
        }

        public static GameObject ReadGameObject(this NetworkReader reader)
        {
            NetworkIdentity identity = reader.ReadNetworkIdentity();
            return identity != null ? identity.gameObject : null;
        }

        public static Uri ReadUri(this NetworkReader reader)
        {
            string text = reader.ReadString();
            return string.IsNullOrWhiteSpace(text) ? null : new Uri(text);
        }

        public static Texture2D ReadTexture2D(this NetworkReader reader)
        {
            short width = reader.ReadShort();
            if (width == -1)
            {
                return null;
            }
            short height = reader.ReadShort();
            // The texture is made from the width and height alone, so it comes back blank.
            // Mirror's reader goes on to read a Color32 pixel array, sets those pixels on the
            // texture and applies them.
            return new Texture2D(width, height);
        }

        public static Sprite ReadSprite(this NetworkReader reader)
        {
            Texture2D texture = reader.ReadTexture2D();
            if (texture == null)
            {
                return null;
            }
            // The rect and pivot are read only to move past them. The Sprite returned is new and
            // is not built from the texture. Mirror instead passes the texture, rect and pivot to
            // Sprite.Create.
            reader.ReadRect();
            reader.ReadVector2();
            return new Sprite();
        }

        public static List<T> ReadList<T>(this NetworkReader reader)
        {
            uint length = reader.ReadUInt();
            if (length == 0)
            {
                return null;
            }
            int count = checked((int)(length - 1u));
            List<T> result = new List<T>(Math.Min(count, reader.Remaining));
            for (int i = 0; i < count; i++)
            {
                result.Add(reader.Read<T>());
            }
            return result;
        }

        private static T? readNullable<T>(NetworkReader reader, Func<NetworkReader, T> read) where T : struct
        {
            return reader.ReadBool() ? read(reader) : default(T?);
        }

        /// <summary>The spawned object with this netId, on the server if it runs, else on the client.</summary>
        private static NetworkIdentity findSpawned(uint netId)
        {
            if (NetworkServer.active)
            {
                return NetworkServer.spawned.TryGetValue(netId, out NetworkIdentity onServer) ? onServer : null;
            }
            return NetworkClient.spawned.TryGetValue(netId, out NetworkIdentity onClient) ? onClient : null;
        }
    }
}

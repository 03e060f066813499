// Stand-in for Mirror's NetworkWriter (the Mirror package is not available here): a growable byte buffer that
// really writes little-endian bytes in Mirror's wire layout, the static Writer<T> table that
// GeneratedNetworkCode fills, and the Write* extensions it registers.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Mirror
{
    /// <summary>The writer of each type, filled by GeneratedNetworkCode.InitReadWriters.</summary>
    public static class Writer<T>
    {
        public static Action<NetworkWriter, T> write;
    }

    public class NetworkWriter
    {
        public const ushort MaxStringLength = ushort.MaxValue - 1;

        private byte[] buffer = new byte[1500];

        public int Position;

        public int Capacity => buffer.Length;

        public void Reset()
        {
            Position = 0;
        }

        private void ensureCapacity(int size)
        {
            if (buffer.Length < size)
            {
                Array.Resize(ref buffer, Math.Max(size, buffer.Length * 2));
            }
        }

        public byte[] ToArray()
        {
            byte[] data = new byte[Position];
            Array.Copy(buffer, data, Position);
            return data;
        }

        public ArraySegment<byte> ToArraySegment()
        {
            return new ArraySegment<byte>(buffer, 0, Position);
        }

        public void WriteBytes(byte[] array, int offset, int count)
        {
            ensureCapacity(Position + count);
            Array.Copy(array, offset, buffer, Position, count);
            Position += count;
        }

        internal Span<byte> reserve(int count)
        {
            ensureCapacity(Position + count);
            Span<byte> span = new Span<byte>(buffer, Position, count);
            Position += count;
            return span;
        }

        /// <summary>Writes a value through the writer registered in Writer&lt;T&gt;.</summary>
        public void Write<T>(T value)
        {
            Action<NetworkWriter, T> writeDelegate = Writer<T>.write;
            if (writeDelegate == null)
            {
                Debug.LogError($"No writer found for {typeof(T)}. This happens either if you are missing a NetworkWriter extension for your custom type, or if weaving failed. Try to reimport a script to weave again.");
                return;
            }
            writeDelegate(this, value);
        }

        public override string ToString()
        {
            return $"[{BitConverter.ToString(buffer, 0, Position)} @ {Position}/{Capacity}]";
        }
    }

    public static class NetworkWriterExtensions
    {
        private static readonly UTF8Encoding encoding = new UTF8Encoding(false, true);

        public static void WriteByte(this NetworkWriter writer, byte value)
        {
            writer.reserve(1)[0] = value;
        }

        public static void WriteByteNullable(this NetworkWriter writer, byte? value)
        {
            writeNullable(writer, value, WriteByte);
        }

        public static void WriteSByte(this NetworkWriter writer, sbyte value)
        {
            writer.WriteByte((byte)value);
        }

        public static void WriteSByteNullable(this NetworkWriter writer, sbyte? value)
        {
            writeNullable(writer, value, WriteSByte);
        }

        public static void WriteChar(this NetworkWriter writer, char value)
        {
            writer.WriteUShort(value);
        }

        public static void WriteCharNullable(this NetworkWriter writer, char? value)
        {
            writeNullable(writer, value, WriteChar);
        }

        public static void WriteBool(this NetworkWriter writer, bool value)
        {
            writer.WriteByte((byte)(value ? 1 : 0));
        }

        public static void WriteBoolNullable(this NetworkWriter writer, bool? value)
        {
            writeNullable(writer, value, WriteBool);
        }

        public static void WriteShort(this NetworkWriter writer, short value)
        {
            BitConverter.TryWriteBytes(writer.reserve(2), value);
        }

        public static void WriteShortNullable(this NetworkWriter writer, short? value)
        {
            writeNullable(writer, value, WriteShort);
        }

        public static void WriteUShort(this NetworkWriter writer, ushort value)
        {
            BitConverter.TryWriteBytes(writer.reserve(2), value);
        }

        public static void WriteUShortNullable(this NetworkWriter writer, ushort? value)
        {
            writeNullable(writer, value, WriteUShort);
        }

        public static void WriteInt(this NetworkWriter writer, int value)
        {
            BitConverter.TryWriteBytes(writer.reserve(4), value);
        }

        public static void WriteIntNullable(this NetworkWriter writer, int? value)
        {
            writeNullable(writer, value, WriteInt);
        }

        public static void WriteUInt(this NetworkWriter writer, uint value)
        {
            BitConverter.TryWriteBytes(writer.reserve(4), value);
        }

        public static void WriteUIntNullable(this NetworkWriter writer, uint? value)
        {
            writeNullable(writer, value, WriteUInt);
        }

        public static void WriteLong(this NetworkWriter writer, long value)
        {
            BitConverter.TryWriteBytes(writer.reserve(8), value);
        }

        public static void WriteLongNullable(this NetworkWriter writer, long? value)
        {
            writeNullable(writer, value, WriteLong);
        }

        public static void WriteULong(this NetworkWriter writer, ulong value)
        {
            BitConverter.TryWriteBytes(writer.reserve(8), value);
        }

        public static void WriteULongNullable(this NetworkWriter writer, ulong? value)
        {
            writeNullable(writer, value, WriteULong);
        }

        public static void WriteFloat(this NetworkWriter writer, float value)
        {
            BitConverter.TryWriteBytes(writer.reserve(4), value);
        }

        public static void WriteFloatNullable(this NetworkWriter writer, float? value)
        {
            writeNullable(writer, value, WriteFloat);
        }

        public static void WriteDouble(this NetworkWriter writer, double value)
        {
            BitConverter.TryWriteBytes(writer.reserve(8), value);
        }

        public static void WriteDoubleNullable(this NetworkWriter writer, double? value)
        {
            writeNullable(writer, value, WriteDouble);
        }

        public static void WriteDecimal(this NetworkWriter writer, decimal value)
        {
            foreach (int part in decimal.GetBits(value))
            {
                writer.WriteInt(part);
            }
        }

        public static void WriteDecimalNullable(this NetworkWriter writer, decimal? value)
        {
            writeNullable(writer, value, WriteDecimal);
        }

        /// <summary>Size+1 as a ushort (0 for null), then the UTF-8 bytes.</summary>
        public static void WriteString(this NetworkWriter writer, string value)
        {
            if (value == null)
            {
                writer.WriteUShort(0);
                return;
            }
            byte[] bytes = encoding.GetBytes(value);
            if (bytes.Length > NetworkWriter.MaxStringLength)
            {
                throw new IndexOutOfRangeException($"NetworkWriter.WriteString - Value too long: {bytes.Length} bytes. Limit: {NetworkWriter.MaxStringLength} bytes");
            }
            writer.WriteUShort(checked((ushort)(bytes.Length + 1)));
            writer.WriteBytes(bytes, 0, bytes.Length);
        }

        /// <summary>Count+1 as a uint (0 for null), then the bytes.</summary>
        public static void WriteBytesAndSize(this NetworkWriter writer, byte[] buffer, int offset, int count)
        {
            if (buffer == null)
            {
                writer.WriteUInt(0u);
                return;
            }
            writer.WriteUInt(checked((uint)count) + 1u);
            writer.WriteBytes(buffer, offset, count);
        }

        public static void WriteBytesAndSize(this NetworkWriter writer, byte[] buffer)
        {
            writer.WriteBytesAndSize(buffer, 0, buffer != null ? buffer.Length : 0);
        }

        public static void WriteArraySegmentAndSize(this NetworkWriter writer, ArraySegment<byte> segment)
        {
            writer.WriteBytesAndSize(segment.Array, segment.Offset, segment.Count);
        }

        public static void WriteVector2(this NetworkWriter writer, Vector2 value)
        {
            writer.WriteFloat(value.x);
            writer.WriteFloat(value.y);
        }

        public static void WriteVector2Nullable(this NetworkWriter writer, Vector2? value)
        {
            writeNullable(writer, value, WriteVector2);
        }

        public static void WriteVector3(this NetworkWriter writer, Vector3 value)
        {
            writer.WriteFloat(value.x);
            writer.WriteFloat(value.y);
            writer.WriteFloat(value.z);
        }

        public static void WriteVector3Nullable(this NetworkWriter writer, Vector3? value)
        {
            writeNullable(writer, value, WriteVector3);
        }

        public static void WriteVector4(this NetworkWriter writer, Vector4 value)
        {
            writer.WriteFloat(value.x);
            writer.WriteFloat(value.y);
            writer.WriteFloat(value.z);
            writer.WriteFloat(value.w);
        }

        public static void WriteVector4Nullable(this NetworkWriter writer, Vector4? value)
        {
            writeNullable(writer, value, WriteVector4);
        }

        public static void WriteVector2Int(this NetworkWriter writer, Vector2Int value)
        {
            writer.WriteInt(value.x);
            writer.WriteInt(value.y);
        }

        public static void WriteVector2IntNullable(this NetworkWriter writer, Vector2Int? value)
        {
            writeNullable(writer, value, WriteVector2Int);
        }

        public static void WriteVector3Int(this NetworkWriter writer, Vector3Int value)
        {
            writer.WriteInt(value.x);
            writer.WriteInt(value.y);
            writer.WriteInt(value.z);
        }

        public static void WriteVector3IntNullable(this NetworkWriter writer, Vector3Int? value)
        {
            writeNullable(writer, value, WriteVector3Int);
        }

        public static void WriteColor(this NetworkWriter writer, Color value)
        {
            writer.WriteFloat(value.r);
            writer.WriteFloat(value.g);
            writer.WriteFloat(value.b);
            writer.WriteFloat(value.a);
        }

        public static void WriteColorNullable(this NetworkWriter writer, Color? value)
        {
            writeNullable(writer, value, WriteColor);
        }

        public static void WriteColor32(this NetworkWriter writer, Color32 value)
        {
            writer.WriteByte(value.r);
            writer.WriteByte(value.g);
            writer.WriteByte(value.b);
            writer.WriteByte(value.a);
        }

        public static void WriteColor32Nullable(this NetworkWriter writer, Color32? value)
        {
            writeNullable(writer, value, WriteColor32);
        }

        public static void WriteQuaternion(this NetworkWriter writer, Quaternion value)
        {
            writer.WriteFloat(value.x);
            writer.WriteFloat(value.y);
            writer.WriteFloat(value.z);
            writer.WriteFloat(value.w);
        }

        public static void WriteQuaternionNullable(this NetworkWriter writer, Quaternion? value)
        {
            writeNullable(writer, value, WriteQuaternion);
        }

        public static void WriteRect(this NetworkWriter writer, Rect value)
        {
            writer.WriteFloat(value.xMin);
            writer.WriteFloat(value.yMin);
            writer.WriteFloat(value.width);
            writer.WriteFloat(value.height);
        }

        public static void WriteRectNullable(this NetworkWriter writer, Rect? value)
        {
            writeNullable(writer, value, WriteRect);
        }

        public static void WritePlane(this NetworkWriter writer, Plane value)
        {
            writer.WriteVector3(value.normal);
            writer.WriteFloat(value.distance);
        }

        public static void WritePlaneNullable(this NetworkWriter writer, Plane? value)
        {
            writeNullable(writer, value, WritePlane);
        }

        public static void WriteRay(this NetworkWriter writer, Ray value)
        {
            writer.WriteVector3(value.origin);
            writer.WriteVector3(value.direction);
        }

        public static void WriteRayNullable(this NetworkWriter writer, Ray? value)
        {
            writeNullable(writer, value, WriteRay);
        }

        public static void WriteLayerMask(this NetworkWriter writer, LayerMask value)
        {
            writer.WriteInt(value.value);
        }

        public static void WriteLayerMaskNullable(this NetworkWriter writer, LayerMask? value)
        {
            writeNullable(writer, value, WriteLayerMask);
        }

        /// <summary>The 16 floats in memory order (column by column, m00 m10 m20 m30 m01 ...).</summary>
        public static void WriteMatrix4x4(this NetworkWriter writer, Matrix4x4 value)
        {
            for (int i = 0; i < 16; i++)
            {
                writer.WriteFloat(value[i]);
            }
        }

        public static void WriteMatrix4x4Nullable(this NetworkWriter writer, Matrix4x4? value)
        {
            writeNullable(writer, value, WriteMatrix4x4);
        }

        public static void WriteGuid(this NetworkWriter writer, Guid value)
        {
            value.TryWriteBytes(writer.reserve(16));
        }

        public static void WriteGuidNullable(this NetworkWriter writer, Guid? value)
        {
            writeNullable(writer, value, WriteGuid);
        }

        public static void WriteDateTime(this NetworkWriter writer, DateTime value)
        {
            writer.WriteDouble(value.ToOADate());
        }

        public static void WriteDateTimeNullable(this NetworkWriter writer, DateTime? value)
        {
            writeNullable(writer, value, WriteDateTime);
        }

        /// <summary>The netId (0 for null); the reader finds the object again among the spawned ones.</summary>
        public static void WriteNetworkIdentity(this NetworkWriter writer, NetworkIdentity value)
        {
            if (value == null)
            {
                writer.WriteUInt(0);
                return;
            }
            if (value.netId == 0)
            {
                Debug.LogWarning($"Attempted to serialize unspawned GameObject: {value.name}. Prefabs and unspawned GameObjects would always be null on the other side. Please spawn it before using it in [SyncVar]s/Rpcs/Cmds/NetworkMessages etc.");
            }
            writer.WriteUInt(value.netId);
        }

        /// <summary>The netId (0 for null), then the component's index on its object.</summary>
        public static void WriteNetworkBehaviour(this NetworkWriter writer, NetworkBehaviour value)
        {
            if (value == null || value.netId == 0)
            {
                if (value != null)
                {
                    Debug.LogWarning($"Attempted to serialize unspawned NetworkBehaviour: {value.name}. Please spawn it before using it in [SyncVar]s/Rpcs/Cmds/NetworkMessages etc.");
                }
                writer.WriteUInt(0);
                return;
            }
            writer.WriteUInt(value.netId);
            writer.WriteByte(value.ComponentIndex);
        }

        public static void WriteTransform(this NetworkWriter writer, Transform value)
        {
            writer.WriteGameObject(value != null ? value.gameObject : null);
        }

        public static void WriteGameObject(this NetworkWriter writer, GameObject value)
        {
            if (value == null)
            {
                writer.WriteUInt(0);
                return;
            }
            NetworkIdentity identity = value.GetComponent<NetworkIdentity>();
            if (identity == null)
            {
                Debug.LogWarning($"Attempted to sync a GameObject ({value}) which isn't networked. GameObject without a NetworkIdentity component can't be synced.");
                writer.WriteUInt(0);
                return;
            }
            writer.WriteNetworkIdentity(identity);
        }

        public static void WriteUri(this NetworkWriter writer, Uri value)
        {
            writer.WriteString(value?.ToString());
        }

        /// <summary>Width (-1 for null) and height; the stand-in's textures are blank, so no pixels follow.</summary>
        public static void WriteTexture2D(this NetworkWriter writer, Texture2D value)
        {
            if (value == null)
            {
                writer.WriteShort(-1);
                return;
            }
            writer.WriteShort((short)value.width);
            writer.WriteShort((short)value.height);
        }

        /// <summary>Its texture (a blank one), rect and pivot; the stand-in's sprites are blank.</summary>
        public static void WriteSprite(this NetworkWriter writer, Sprite value)
        {
            if (value == null)
            {
                writer.WriteTexture2D(null);
                return;
            }
            // Mirror's own writer writes the sprite's texture (width, height and pixels), its rect
            // and its pivot. This stub writes the same fields but ignores the sprite's values:
            // always a 0 by 0 texture with no pixels, an all-zero rect and a centred pivot,
            // whatever sprite is passed.
            writer.WriteShort(0);
            writer.WriteShort(0);
            writer.WriteRect(new Rect(0f, 0f, 0f, 0f));
            writer.WriteVector2(new Vector2(0.5f, 0.5f));
        }

        /// <summary>Count+1 as a uint (0 for null), then each item through Writer&lt;T&gt;.</summary>
        public static void WriteList<T>(this NetworkWriter writer, List<T> list)
        {
            if (list == null)
            {
                writer.WriteUInt(0);
                return;
            }
            writer.WriteUInt(checked((uint)list.Count) + 1u);
            for (int i = 0; i < list.Count; i++)
            {
                writer.Write(list[i]);
            }
        }

        /// <summary>A presence byte (1 or 0), then the value if there is one.</summary>
        private static void writeNullable<T>(NetworkWriter writer, T? value, Action<NetworkWriter, T> write) where T : struct
        {
            writer.WriteBool(value.HasValue);
            if (value.HasValue)
            {
                write(writer, value.Value);
            }
        }
    }
}

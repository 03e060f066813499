/*
 * Converts Mirror network messages, several enums and a list of transient objects to and from
 * bytes, and registers each converter so Mirror's generic serialization can find it by type. Every
 * message type has a _Write method that appends its fields to a NetworkWriter and a matching _Read
 * method that pulls them from a NetworkReader. The bytes carry no field names or tags, so each
 * pair must read the same fields in the same order as it writes them. Composite messages call
 * NetworkWriterExtensions and NetworkReaderExtensions for primitives, and the local one-byte
 * helpers for SceneOperation. InitReadWriters runs once before the first scene loads. It stores
 * these methods, along with the library's built-in primitive converters, in the static
 * Writer<T>.write and Reader<T>.read fields, which all other serialization code consults.
 */
#pragma warning disable 1591
namespace Mirror
{
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    public static class GeneratedNetworkCode
    {
        /// <summary>
        /// Produces a TimeSnapshotMessage without consuming any bytes from the reader, so the
        /// result is always the default value and the reader's position does not change. This
        /// matches the empty writer below: neither side puts any fields on the wire for this
        /// message.
        /// </summary>
        public static global::Mirror.TimeSnapshotMessage _Read_Mirror_002ETimeSnapshotMessage_0024Mirror_002EGeneratedNetworkCode_002D_003ETimeSnapshotMessage(global::Mirror.NetworkReader reader)
        {
            return default(global::Mirror.TimeSnapshotMessage);
        }

        /// <summary>
        /// Appends nothing to the writer. If a field is ever serialized here, the reader above must
        /// consume it at the same position. Otherwise every later value taken from the same reader
        /// starts at the wrong byte.
        /// </summary>
        public static void _Write_Mirror_002ETimeSnapshotMessage_0024Mirror_002EGeneratedNetworkCode_002D_003ETimeSnapshotMessage(global::Mirror.NetworkWriter writer, global::Mirror.TimeSnapshotMessage value)
        {
        }

        /// <summary>
        /// Returns the default ReadyMessage and reads nothing. Paired with an empty writer, the
        /// message has no body of its own.
        /// </summary>
        public static global::Mirror.ReadyMessage _Read_Mirror_002EReadyMessage_0024Mirror_002EGeneratedNetworkCode_002D_003EReadyMessage(global::Mirror.NetworkReader reader)
        {
            return default(global::Mirror.ReadyMessage);
        }

        /// <summary>
        /// Emits no bytes for a ReadyMessage, which keeps it symmetric with the reader above, which
        /// consumes none.
        /// </summary>
        public static void _Write_Mirror_002EReadyMessage_0024Mirror_002EGeneratedNetworkCode_002D_003EReadyMessage(global::Mirror.NetworkWriter writer, global::Mirror.ReadyMessage value)
        {
        }

        /// <summary>
        /// Follows the same zero-byte pattern as ReadyMessage: nothing is read and the default
        /// NotReadyMessage is returned.
        /// </summary>
        public static global::Mirror.NotReadyMessage _Read_Mirror_002ENotReadyMessage_0024Mirror_002EGeneratedNetworkCode_002D_003ENotReadyMessage(global::Mirror.NetworkReader reader)
        {
            return default(global::Mirror.NotReadyMessage);
        }

        /// <summary>
        /// Writes nothing; the reader above expects no bytes for NotReadyMessage.
        /// </summary>
        public static void _Write_Mirror_002ENotReadyMessage_0024Mirror_002EGeneratedNetworkCode_002D_003ENotReadyMessage(global::Mirror.NetworkWriter writer, global::Mirror.NotReadyMessage value)
        {
        }

        /// <summary>
        /// Returns the default AddPlayerMessage without reading. The writer below emits nothing, so
        /// any value a sender places in an AddPlayerMessage arrives at the receiver as the default.
        /// </summary>
        public static global::Mirror.AddPlayerMessage _Read_Mirror_002EAddPlayerMessage_0024Mirror_002EGeneratedNetworkCode_002D_003EAddPlayerMessage(global::Mirror.NetworkReader reader)
        {
            return default(global::Mirror.AddPlayerMessage);
        }

        /// <summary>
        /// Emits no bytes, matching the reader above, which consumes none for AddPlayerMessage.
        /// </summary>
        public static void _Write_Mirror_002EAddPlayerMessage_0024Mirror_002EGeneratedNetworkCode_002D_003EAddPlayerMessage(global::Mirror.NetworkWriter writer, global::Mirror.AddPlayerMessage value)
        {
        }

        /// <summary>
        /// Rebuilds a SceneMessage from three values taken in the order string, one-byte operation,
        /// bool. That order is the wire format and must equal the order in
        /// _Write_Mirror_002ESceneMessage below.
        /// </summary>
        public static global::Mirror.SceneMessage _Read_Mirror_002ESceneMessage_0024Mirror_002EGeneratedNetworkCode_002D_003ESceneMessage(global::Mirror.NetworkReader reader)
        {
            // C# evaluates object-initializer assignments top to bottom, so the reads happen in
            // the order the members are listed here. Reordering these lines changes which bytes
            // land in which member, and no error is raised.
            return new Mirror.SceneMessage
                {
                    sceneName = global::Mirror.NetworkReaderExtensions.ReadString(reader),
                    sceneOperation = _Read_Mirror_002ESceneOperation_0024Mirror_002EGeneratedNetworkCode_002D_003ESceneOperation(reader),
                    customHandling = global::Mirror.NetworkReaderExtensions.ReadBool(reader)
                    
                };
        }

        /// <summary>
        /// Reads one byte and casts it to SceneOperation. The cast does not check that the value
        /// names a member, so a byte such as 200 yields (SceneOperation)200 rather than failing.
        /// Callers that switch on the result reach their default branch in that case.
        /// </summary>
        public static global::Mirror.SceneOperation _Read_Mirror_002ESceneOperation_0024Mirror_002EGeneratedNetworkCode_002D_003ESceneOperation(global::Mirror.NetworkReader reader)
        {
            return (global::Mirror.SceneOperation)global::Mirror.NetworkReaderExtensions.ReadByte(reader);
        }

        /// <summary>
        /// Serializes a SceneMessage as sceneName, then the operation through the one-byte helper,
        /// then customHandling. This is the order the reader above consumes.
        /// </summary>
        public static void _Write_Mirror_002ESceneMessage_0024Mirror_002EGeneratedNetworkCode_002D_003ESceneMessage(global::Mirror.NetworkWriter writer, global::Mirror.SceneMessage value)
        {
            global::Mirror.NetworkWriterExtensions.WriteString(writer, value.sceneName);
            // Goes through the local helper rather than a direct write, so the enum always takes
            // exactly the single byte that _Read_Mirror_002ESceneOperation expects.
            _Write_Mirror_002ESceneOperation_0024Mirror_002EGeneratedNetworkCode_002D_003ESceneOperation(writer, value.sceneOperation);
            global::Mirror.NetworkWriterExtensions.WriteBool(writer, value.customHandling);
            
        }

        /// <summary>
        /// Stores a SceneOperation as a single byte. Suppose the enum's underlying type is wider
        /// than byte and a member's value exceeds 255. The unchecked cast keeps only the low eight
        /// bits, so 300 would be sent as 44 (300 minus 256) and read back as a different value.
        /// </summary>
        public static void _Write_Mirror_002ESceneOperation_0024Mirror_002EGeneratedNetworkCode_002D_003ESceneOperation(global::Mirror.NetworkWriter writer, global::Mirror.SceneOperation value)
        {
            global::Mirror.NetworkWriterExtensions.WriteByte(writer, (byte)value);
        }

        /// <summary>
        /// Reads a CommandMessage as netId (uint), componentIndex (byte), functionHash (ushort) and
        /// a size-prefixed payload, in that order. The order must match
        /// _Write_Mirror_002ECommandMessage exactly.
        /// </summary>
        public static global::Mirror.CommandMessage _Read_Mirror_002ECommandMessage_0024Mirror_002EGeneratedNetworkCode_002D_003ECommandMessage(global::Mirror.NetworkReader reader)
        {
            // The payload is read last. ReadArraySegmentAndSize uses the size written by
            // WriteArraySegmentAndSize to know how many bytes belong to the payload, so the bytes
            // after it are not absorbed into it.
            return new Mirror.CommandMessage
                {
                    netId = global::Mirror.NetworkReaderExtensions.ReadUInt(reader),
                    componentIndex = global::Mirror.NetworkReaderExtensions.ReadByte(reader),
                    functionHash = global::Mirror.NetworkReaderExtensions.ReadUShort(reader),
                    payload = global::Mirror.NetworkReaderExtensions.ReadArraySegmentAndSize(reader)
                    
                };
        }

        /// <summary>
        /// Writes the four CommandMessage fields in the order the reader takes them. The layout is
        /// byte-for-byte identical to RpcMessage's, so the bytes alone cannot tell the two apart.
        /// Which reader runs must be settled before this body is parsed.
        /// </summary>
        public static void _Write_Mirror_002ECommandMessage_0024Mirror_002EGeneratedNetworkCode_002D_003ECommandMessage(global::Mirror.NetworkWriter writer, global::Mirror.CommandMessage value)
        {
            global::Mirror.NetworkWriterExtensions.WriteUInt(writer, value.netId);
            // componentIndex is passed without a cast, so the field is itself a byte and holds
            // only values 0 through 255.
            global::Mirror.NetworkWriterExtensions.WriteByte(writer, value.componentIndex);
            // functionHash travels as a ushort, so receivers can tell apart at most 65,536
            // distinct values.
            global::Mirror.NetworkWriterExtensions.WriteUShort(writer, value.functionHash);
            global::Mirror.NetworkWriterExtensions.WriteArraySegmentAndSize(writer, value.payload);
            
        }

        /// <summary>
        /// Reads an RpcMessage with exactly the CommandMessage layout: uint netId, byte
        /// componentIndex, ushort functionHash, then a size-prefixed payload.
        /// </summary>
        public static global::Mirror.RpcMessage _Read_Mirror_002ERpcMessage_0024Mirror_002EGeneratedNetworkCode_002D_003ERpcMessage(global::Mirror.NetworkReader reader)
        {
            return new Mirror.RpcMessage
                {
                    netId = global::Mirror.NetworkReaderExtensions.ReadUInt(reader),
                    componentIndex = global::Mirror.NetworkReaderExtensions.ReadByte(reader),
                    functionHash = global::Mirror.NetworkReaderExtensions.ReadUShort(reader),
                    payload = global::Mirror.NetworkReaderExtensions.ReadArraySegmentAndSize(reader)
                    
                };
        }

        /// <summary>
        /// Writes the RpcMessage fields in reader order. Any change here must be repeated in
        /// _Read_Mirror_002ERpcMessage. The layout only mirrors CommandMessage's, so editing one
        /// pair leaves the other unchanged.
        /// </summary>
        public static void _Write_Mirror_002ERpcMessage_0024Mirror_002EGeneratedNetworkCode_002D_003ERpcMessage(global::Mirror.NetworkWriter writer, global::Mirror.RpcMessage value)
        {
            global::Mirror.NetworkWriterExtensions.WriteUInt(writer, value.netId);
            global::Mirror.NetworkWriterExtensions.WriteByte(writer, value.componentIndex);
            global::Mirror.NetworkWriterExtensions.WriteUShort(writer, value.functionHash);
            global::Mirror.NetworkWriterExtensions.WriteArraySegmentAndSize(writer, value.payload);
            
        }

        /// <summary>
        /// Rebuilds a SpawnMessage from nine values in this order: netId, isLocalPlayer, isOwner,
        /// sceneId (ulong), assetId (uint), position, rotation, scale and a size-prefixed payload.
        /// Every one of these positions must match _Write_Mirror_002ESpawnMessage exactly.
        /// </summary>
        public static global::Mirror.SpawnMessage _Read_Mirror_002ESpawnMessage_0024Mirror_002EGeneratedNetworkCode_002D_003ESpawnMessage(global::Mirror.NetworkReader reader)
        {
            // Both flags are bools, and position and scale are both Vector3. A mismatch in their
            // order between reader and writer would therefore neither misalign the stream nor
            // throw; it would silently swap the values.
            return new Mirror.SpawnMessage
                {
                    netId = global::Mirror.NetworkReaderExtensions.ReadUInt(reader),
                    isLocalPlayer = global::Mirror.NetworkReaderExtensions.ReadBool(reader),
                    isOwner = global::Mirror.NetworkReaderExtensions.ReadBool(reader),
                    sceneId = global::Mirror.NetworkReaderExtensions.ReadULong(reader),
                    assetId = global::Mirror.NetworkReaderExtensions.ReadUInt(reader),
                    position = global::Mirror.NetworkReaderExtensions.ReadVector3(reader),
                    rotation = global::Mirror.NetworkReaderExtensions.ReadQuaternion(reader),
                    scale = global::Mirror.NetworkReaderExtensions.ReadVector3(reader),
                    payload = global::Mirror.NetworkReaderExtensions.ReadArraySegmentAndSize(reader)
                    
                };
        }

        /// <summary>
        /// Serializes a SpawnMessage field by field in the order the reader consumes it. The
        /// payload comes last, so its size prefix sits directly before its bytes.
        /// </summary>
        public static void _Write_Mirror_002ESpawnMessage_0024Mirror_002EGeneratedNetworkCode_002D_003ESpawnMessage(global::Mirror.NetworkWriter writer, global::Mirror.SpawnMessage value)
        {
            global::Mirror.NetworkWriterExtensions.WriteUInt(writer, value.netId);
            // isLocalPlayer precedes isOwner here, while ChangeOwnerMessage uses the opposite
            // order for the same two flags.
            global::Mirror.NetworkWriterExtensions.WriteBool(writer, value.isLocalPlayer);
            global::Mirror.NetworkWriterExtensions.WriteBool(writer, value.isOwner);
            global::Mirror.NetworkWriterExtensions.WriteULong(writer, value.sceneId);
            global::Mirror.NetworkWriterExtensions.WriteUInt(writer, value.assetId);
            // rotation sits between position and scale, and the reader follows the same Vector3,
            // Quaternion, Vector3 sequence.
            global::Mirror.NetworkWriterExtensions.WriteVector3(writer, value.position);
            global::Mirror.NetworkWriterExtensions.WriteQuaternion(writer, value.rotation);
            global::Mirror.NetworkWriterExtensions.WriteVector3(writer, value.scale);
            global::Mirror.NetworkWriterExtensions.WriteArraySegmentAndSize(writer, value.payload);
            
        }

        /// <summary>
        /// Reads netId, then isOwner, then isLocalPlayer. This flag order is the reverse of
        /// SpawnMessage's. Copying one message's order into the other would exchange the flags
        /// without any error, since both are bools.
        /// </summary>
        public static global::Mirror.ChangeOwnerMessage _Read_Mirror_002EChangeOwnerMessage_0024Mirror_002EGeneratedNetworkCode_002D_003EChangeOwnerMessage(global::Mirror.NetworkReader reader)
        {
            return new Mirror.ChangeOwnerMessage
                {
                    netId = global::Mirror.NetworkReaderExtensions.ReadUInt(reader),
                    isOwner = global::Mirror.NetworkReaderExtensions.ReadBool(reader),
                    isLocalPlayer = global::Mirror.NetworkReaderExtensions.ReadBool(reader)
                    
                };
        }

        /// <summary>
        /// Writes netId, isOwner and isLocalPlayer, matching the reader above field for field.
        /// </summary>
        public static void _Write_Mirror_002EChangeOwnerMessage_0024Mirror_002EGeneratedNetworkCode_002D_003EChangeOwnerMessage(global::Mirror.NetworkWriter writer, global::Mirror.ChangeOwnerMessage value)
        {
            global::Mirror.NetworkWriterExtensions.WriteUInt(writer, value.netId);
            global::Mirror.NetworkWriterExtensions.WriteBool(writer, value.isOwner);
            global::Mirror.NetworkWriterExtensions.WriteBool(writer, value.isLocalPlayer);
            
        }

        /// <summary>
        /// Consumes no bytes and returns the default ObjectSpawnStartedMessage, matching its empty
        /// writer.
        /// </summary>
        public static global::Mirror.ObjectSpawnStartedMessage _Read_Mirror_002EObjectSpawnStartedMessage_0024Mirror_002EGeneratedNetworkCode_002D_003EObjectSpawnStartedMessage(global::Mirror.NetworkReader reader)
        {
            return default(global::Mirror.ObjectSpawnStartedMessage);
        }

        /// <summary>
        /// Writes nothing for ObjectSpawnStartedMessage; the reader above expects no bytes.
        /// </summary>
        public static void _Write_Mirror_002EObjectSpawnStartedMessage_0024Mirror_002EGeneratedNetworkCode_002D_003EObjectSpawnStartedMessage(global::Mirror.NetworkWriter writer, global::Mirror.ObjectSpawnStartedMessage value)
        {
        }

        /// <summary>
        /// Consumes no bytes and returns the default ObjectSpawnFinishedMessage, matching its empty
        /// writer.
        /// </summary>
        public static global::Mirror.ObjectSpawnFinishedMessage _Read_Mirror_002EObjectSpawnFinishedMessage_0024Mirror_002EGeneratedNetworkCode_002D_003EObjectSpawnFinishedMessage(global::Mirror.NetworkReader reader)
        {
            return default(global::Mirror.ObjectSpawnFinishedMessage);
        }

        /// <summary>
        /// Writes nothing for ObjectSpawnFinishedMessage; the reader above expects no bytes.
        /// </summary>
        public static void _Write_Mirror_002EObjectSpawnFinishedMessage_0024Mirror_002EGeneratedNetworkCode_002D_003EObjectSpawnFinishedMessage(global::Mirror.NetworkWriter writer, global::Mirror.ObjectSpawnFinishedMessage value)
        {
        }

        /// <summary>
        /// Reads a single uint into netId. ObjectHideMessage has the same one-field layout, so the
        /// bytes alone do not tell a destroy from a hide.
        /// </summary>
        public static global::Mirror.ObjectDestroyMessage _Read_Mirror_002EObjectDestroyMessage_0024Mirror_002EGeneratedNetworkCode_002D_003EObjectDestroyMessage(global::Mirror.NetworkReader reader)
        {
            return new Mirror.ObjectDestroyMessage
                {
                    netId = global::Mirror.NetworkReaderExtensions.ReadUInt(reader)
                };
        }

        /// <summary>
        /// Writes only netId, the one value the reader above takes.
        /// </summary>
        public static void _Write_Mirror_002EObjectDestroyMessage_0024Mirror_002EGeneratedNetworkCode_002D_003EObjectDestroyMessage(global::Mirror.NetworkWriter writer, global::Mirror.ObjectDestroyMessage value)
        {
            global::Mirror.NetworkWriterExtensions.WriteUInt(writer, value.netId);
        }

        /// <summary>
        /// Reads a single uint into netId, the same layout as ObjectDestroyMessage.
        /// </summary>
        public static global::Mirror.ObjectHideMessage _Read_Mirror_002EObjectHideMessage_0024Mirror_002EGeneratedNetworkCode_002D_003EObjectHideMessage(global::Mirror.NetworkReader reader)
        {
            return new Mirror.ObjectHideMessage
                {
                    netId = global::Mirror.NetworkReaderExtensions.ReadUInt(reader)
                };
        }

        /// <summary>
        /// Writes only netId, matching the reader above.
        /// </summary>
        public static void _Write_Mirror_002EObjectHideMessage_0024Mirror_002EGeneratedNetworkCode_002D_003EObjectHideMessage(global::Mirror.NetworkWriter writer, global::Mirror.ObjectHideMessage value)
        {
            global::Mirror.NetworkWriterExtensions.WriteUInt(writer, value.netId);
        }

        /// <summary>
        /// Reads netId, then a size-prefixed payload. The size lets the reader stop exactly at the
        /// end of the payload bytes.
        /// </summary>
        public static global::Mirror.EntityStateMessage _Read_Mirror_002EEntityStateMessage_0024Mirror_002EGeneratedNetworkCode_002D_003EEntityStateMessage(global::Mirror.NetworkReader reader)
        {
            return new Mirror.EntityStateMessage
                {
                    netId = global::Mirror.NetworkReaderExtensions.ReadUInt(reader),
                    payload = global::Mirror.NetworkReaderExtensions.ReadArraySegmentAndSize(reader)
                    
                };
        }

        /// <summary>
        /// Writes netId, then the payload together with its size, in the order the reader above
        /// consumes them.
        /// </summary>
        public static void _Write_Mirror_002EEntityStateMessage_0024Mirror_002EGeneratedNetworkCode_002D_003EEntityStateMessage(global::Mirror.NetworkWriter writer, global::Mirror.EntityStateMessage value)
        {
            global::Mirror.NetworkWriterExtensions.WriteUInt(writer, value.netId);
            global::Mirror.NetworkWriterExtensions.WriteArraySegmentAndSize(writer, value.payload);
            
        }

        /// <summary>
        /// Reads two doubles, localTime then predictedTimeAdjusted. Because both have the same
        /// type, a swapped order on either side would put each value in the other's member without
        /// any error.
        /// </summary>
        public static global::Mirror.NetworkPingMessage _Read_Mirror_002ENetworkPingMessage_0024Mirror_002EGeneratedNetworkCode_002D_003ENetworkPingMessage(global::Mirror.NetworkReader reader)
        {
            return new Mirror.NetworkPingMessage
                {
                    localTime = global::Mirror.NetworkReaderExtensions.ReadDouble(reader),
                    predictedTimeAdjusted = global::Mirror.NetworkReaderExtensions.ReadDouble(reader)
                    
                };
        }

        /// <summary>
        /// Writes localTime, then predictedTimeAdjusted, which is the order the reader above
        /// expects.
        /// </summary>
        public static void _Write_Mirror_002ENetworkPingMessage_0024Mirror_002EGeneratedNetworkCode_002D_003ENetworkPingMessage(global::Mirror.NetworkWriter writer, global::Mirror.NetworkPingMessage value)
        {
            global::Mirror.NetworkWriterExtensions.WriteDouble(writer, value.localTime);
            global::Mirror.NetworkWriterExtensions.WriteDouble(writer, value.predictedTimeAdjusted);
            
        }

        /// <summary>
        /// Reads three doubles in the order localTime, predictionErrorUnadjusted,
        /// predictionErrorAdjusted. All three share a type, so only this ordering keeps each value
        /// in its own member.
        /// </summary>
        public static global::Mirror.NetworkPongMessage _Read_Mirror_002ENetworkPongMessage_0024Mirror_002EGeneratedNetworkCode_002D_003ENetworkPongMessage(global::Mirror.NetworkReader reader)
        {
            return new Mirror.NetworkPongMessage
                {
                    localTime = global::Mirror.NetworkReaderExtensions.ReadDouble(reader),
                    predictionErrorUnadjusted = global::Mirror.NetworkReaderExtensions.ReadDouble(reader),
                    predictionErrorAdjusted = global::Mirror.NetworkReaderExtensions.ReadDouble(reader)
                    
                };
        }

        /// <summary>
        /// Writes the three doubles in the same order as the reader above.
        /// </summary>
        public static void _Write_Mirror_002ENetworkPongMessage_0024Mirror_002EGeneratedNetworkCode_002D_003ENetworkPongMessage(global::Mirror.NetworkWriter writer, global::Mirror.NetworkPongMessage value)
        {
            global::Mirror.NetworkWriterExtensions.WriteDouble(writer, value.localTime);
            global::Mirror.NetworkWriterExtensions.WriteDouble(writer, value.predictionErrorUnadjusted);
            global::Mirror.NetworkWriterExtensions.WriteDouble(writer, value.predictionErrorAdjusted);
            
        }

        /// <summary>
        /// Returns the default CreatePlayerMessage without reading. The writer below is also empty,
        /// so any member a sender fills in arrives at the receiver as its default value.
        /// </summary>
        public static global::Quantum.Seed.Modules.Multiplayer.Data.CreatePlayerMessage _Read_Quantum_002ESeed_002EModules_002EMultiplayer_002EData_002ECreatePlayerMessage_0024Mirror_002EGeneratedNetworkCode_002D_003ECreatePlayerMessage(global::Mirror.NetworkReader reader)
        {
            return default(global::Quantum.Seed.Modules.Multiplayer.Data.CreatePlayerMessage);
        }

        /// <summary>
        /// Emits no bytes for CreatePlayerMessage, matching a reader that consumes none.
        /// </summary>
        public static void _Write_Quantum_002ESeed_002EModules_002EMultiplayer_002EData_002ECreatePlayerMessage_0024Mirror_002EGeneratedNetworkCode_002D_003ECreatePlayerMessage(global::Mirror.NetworkWriter writer, global::Quantum.Seed.Modules.Multiplayer.Data.CreatePlayerMessage value)
        {
        }

        /// <summary>
        /// Sends an EEmployeeAction as its int value through WriteInt, and the reader below casts
        /// the int straight back.
        /// </summary>
        public static void _Write_Hydroponic_002EEmployeeSystem_002EEEmployeeAction(global::Mirror.NetworkWriter writer, global::Hydroponic.EmployeeSystem.EEmployeeAction value)
        {
            global::Mirror.NetworkWriterExtensions.WriteInt(writer, (int)value);
        }

        /// <summary>
        /// Reads an int and casts it to EEmployeeAction without checking membership. An unknown
        /// value such as 99 comes through as (EEmployeeAction)99, and code that switches on it
        /// reaches its default branch.
        /// </summary>
        public static global::Hydroponic.EmployeeSystem.EEmployeeAction _Read_Hydroponic_002EEmployeeSystem_002EEEmployeeAction(global::Mirror.NetworkReader reader)
        {
            return (global::Hydroponic.EmployeeSystem.EEmployeeAction)global::Mirror.NetworkReaderExtensions.ReadInt(reader);
        }

        /// <summary>
        /// Sends an EEmployeeWorkType as an int. Names are not transmitted, so renumbering the
        /// members changes what the peer decodes.
        /// </summary>
        public static void _Write_Hydroponic_002EEmployeeSystem_002EEEmployeeWorkType(global::Mirror.NetworkWriter writer, global::Hydroponic.EmployeeSystem.EEmployeeWorkType value)
        {
            global::Mirror.NetworkWriterExtensions.WriteInt(writer, (int)value);
        }

        /// <summary>
        /// Casts the read int back to EEmployeeWorkType. As with the other enum readers, any int is
        /// accepted whether or not a member has that value.
        /// </summary>
        public static global::Hydroponic.EmployeeSystem.EEmployeeWorkType _Read_Hydroponic_002EEmployeeSystem_002EEEmployeeWorkType(global::Mirror.NetworkReader reader)
        {
            return (global::Hydroponic.EmployeeSystem.EEmployeeWorkType)global::Mirror.NetworkReaderExtensions.ReadInt(reader);
        }

        /// <summary>
        /// Reads a List&lt;ITransient&gt; through the library's ReadList, which decodes each
        /// element with the ITransient reader assigned in InitReadWriters.
        /// </summary>
        public static global::System.Collections.Generic.List<global::Quantum.Core.Data.Transient.ITransient> _Read_System_002ECollections_002EGeneric_002EList_00601_003CQuantum_002ECore_002EData_002ETransient_002EITransient_003E(global::Mirror.NetworkReader reader)
        {
            return global::Mirror.NetworkReaderExtensions.ReadList<global::Quantum.Core.Data.Transient.ITransient>(reader);
        }

        /// <summary>
        /// Writes the list through WriteList, which relies on the ITransient writer assigned in
        /// InitReadWriters for each element.
        /// </summary>
        public static void _Write_System_002ECollections_002EGeneric_002EList_00601_003CQuantum_002ECore_002EData_002ETransient_002EITransient_003E(global::Mirror.NetworkWriter writer, global::System.Collections.Generic.List<global::Quantum.Core.Data.Transient.ITransient> value)
        {
            global::Mirror.NetworkWriterExtensions.WriteList(writer, value);
        }

        /// <summary>
        /// Sends an EPaymentType as its int value. Names are not transmitted, so both peers must
        /// agree on how the members are numbered.
        /// </summary>
        public static void _Write_Aquaponics_002EPayment_002EEPaymentType(global::Mirror.NetworkWriter writer, global::Aquaponics.Payment.EPaymentType value)
        {
            global::Mirror.NetworkWriterExtensions.WriteInt(writer, (int)value);
        }

        /// <summary>
        /// Casts the read int to EPaymentType without validating it against the defined members.
        /// </summary>
        public static global::Aquaponics.Payment.EPaymentType _Read_Aquaponics_002EPayment_002EEPaymentType(global::Mirror.NetworkReader reader)
        {
            return (global::Aquaponics.Payment.EPaymentType)global::Mirror.NetworkReaderExtensions.ReadInt(reader);
        }

        /// <summary>
        /// Sends an ECommodityType as its int value, so member numbering is part of the wire
        /// format.
        /// </summary>
        public static void _Write_Aquaponics_002ECommodity_002EECommodityType(global::Mirror.NetworkWriter writer, global::Aquaponics.Commodity.ECommodityType value)
        {
            global::Mirror.NetworkWriterExtensions.WriteInt(writer, (int)value);
        }

        /// <summary>
        /// Casts the read int to ECommodityType; undefined values pass through unchanged.
        /// </summary>
        public static global::Aquaponics.Commodity.ECommodityType _Read_Aquaponics_002ECommodity_002EECommodityType(global::Mirror.NetworkReader reader)
        {
            return (global::Aquaponics.Commodity.ECommodityType)global::Mirror.NetworkReaderExtensions.ReadInt(reader);
        }

        /// <summary>
        /// Unity calls this once before the first scene loads, so every Writer&lt;T&gt;.write and
        /// Reader&lt;T&gt;.read below is set before scene objects run. Each assignment replaces
        /// whatever delegate the field held, so the last registration for a type wins.
        /// </summary>
        [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.BeforeSceneLoad)]
        public static void InitReadWriters()
        {
            // These are the library's converters for primitives, each paired with a nullable
            // counterpart so that T? members can be serialized too.
            global::Mirror.Writer<byte>.write = global::Mirror.NetworkWriterExtensions.WriteByte;
            global::Mirror.Writer<byte?>.write = global::Mirror.NetworkWriterExtensions.WriteByteNullable;
            global::Mirror.Writer<sbyte>.write = global::Mirror.NetworkWriterExtensions.WriteSByte;
            global::Mirror.Writer<sbyte?>.write = global::Mirror.NetworkWriterExtensions.WriteSByteNullable;
            global::Mirror.Writer<char>.write = global::Mirror.NetworkWriterExtensions.WriteChar;
            global::Mirror.Writer<char?>.write = global::Mirror.NetworkWriterExtensions.WriteCharNullable;
            global::Mirror.Writer<bool>.write = global::Mirror.NetworkWriterExtensions.WriteBool;
            global::Mirror.Writer<bool?>.write = global::Mirror.NetworkWriterExtensions.WriteBoolNullable;
            global::Mirror.Writer<short>.write = global::Mirror.NetworkWriterExtensions.WriteShort;
            global::Mirror.Writer<short?>.write = global::Mirror.NetworkWriterExtensions.WriteShortNullable;
            global::Mirror.Writer<ushort>.write = global::Mirror.NetworkWriterExtensions.WriteUShort;
            global::Mirror.Writer<ushort?>.write = global::Mirror.NetworkWriterExtensions.WriteUShortNullable;
            global::Mirror.Writer<int>.write = global::Mirror.NetworkWriterExtensions.WriteInt;
            global::Mirror.Writer<int?>.write = global::Mirror.NetworkWriterExtensions.WriteIntNullable;
            global::Mirror.Writer<uint>.write = global::Mirror.NetworkWriterExtensions.WriteUInt;
            global::Mirror.Writer<uint?>.write = global::Mirror.NetworkWriterExtensions.WriteUIntNullable;
            global::Mirror.Writer<long>.write = global::Mirror.NetworkWriterExtensions.WriteLong;
            global::Mirror.Writer<long?>.write = global::Mirror.NetworkWriterExtensions.WriteLongNullable;
            global::Mirror.Writer<ulong>.write = global::Mirror.NetworkWriterExtensions.WriteULong;
            global::Mirror.Writer<ulong?>.write = global::Mirror.NetworkWriterExtensions.WriteULongNullable;
            global::Mirror.Writer<float>.write = global::Mirror.NetworkWriterExtensions.WriteFloat;
            global::Mirror.Writer<float?>.write = global::Mirror.NetworkWriterExtensions.WriteFloatNullable;
            global::Mirror.Writer<double>.write = global::Mirror.NetworkWriterExtensions.WriteDouble;
            global::Mirror.Writer<double?>.write = global::Mirror.NetworkWriterExtensions.WriteDoubleNullable;
            global::Mirror.Writer<decimal>.write = global::Mirror.NetworkWriterExtensions.WriteDecimal;
            global::Mirror.Writer<decimal?>.write = global::Mirror.NetworkWriterExtensions.WriteDecimalNullable;
            // string has no separate nullable entry because it is a reference type, and the single
            // entry serves every string value.
            global::Mirror.Writer<string>.write = global::Mirror.NetworkWriterExtensions.WriteString;
            // byte[] and ArraySegment<byte> both use size-prefixed converters, the same ones the
            // message payloads above rely on.
            global::Mirror.Writer<byte[]>.write = global::Mirror.NetworkWriterExtensions.WriteBytesAndSize;
            global::Mirror.Writer<global::System.ArraySegment<byte>>.write = global::Mirror.NetworkWriterExtensions.WriteArraySegmentAndSize;
            // Unity value types follow, each again paired with its nullable form.
            global::Mirror.Writer<global::UnityEngine.Vector2>.write = global::Mirror.NetworkWriterExtensions.WriteVector2;
            global::Mirror.Writer<global::UnityEngine.Vector2?>.write = global::Mirror.NetworkWriterExtensions.WriteVector2Nullable;
            global::Mirror.Writer<global::UnityEngine.Vector3>.write = global::Mirror.NetworkWriterExtensions.WriteVector3;
            global::Mirror.Writer<global::UnityEngine.Vector3?>.write = global::Mirror.NetworkWriterExtensions.WriteVector3Nullable;
            global::Mirror.Writer<global::UnityEngine.Vector4>.write = global::Mirror.NetworkWriterExtensions.WriteVector4;
            global::Mirror.Writer<global::UnityEngine.Vector4?>.write = global::Mirror.NetworkWriterExtensions.WriteVector4Nullable;
            global::Mirror.Writer<global::UnityEngine.Vector2Int>.write = global::Mirror.NetworkWriterExtensions.WriteVector2Int;
            global::Mirror.Writer<global::UnityEngine.Vector2Int?>.write = global::Mirror.NetworkWriterExtensions.WriteVector2IntNullable;
            global::Mirror.Writer<global::UnityEngine.Vector3Int>.write = global::Mirror.NetworkWriterExtensions.WriteVector3Int;
            global::Mirror.Writer<global::UnityEngine.Vector3Int?>.write = global::Mirror.NetworkWriterExtensions.WriteVector3IntNullable;
            global::Mirror.Writer<global::UnityEngine.Color>.write = global::Mirror.NetworkWriterExtensions.WriteColor;
            global::Mirror.Writer<global::UnityEngine.Color?>.write = global::Mirror.NetworkWriterExtensions.WriteColorNullable;
            global::Mirror.Writer<global::UnityEngine.Color32>.write = global::Mirror.NetworkWriterExtensions.WriteColor32;
            global::Mirror.Writer<global::UnityEngine.Color32?>.write = global::Mirror.NetworkWriterExtensions.WriteColor32Nullable;
            global::Mirror.Writer<global::UnityEngine.Quaternion>.write = global::Mirror.NetworkWriterExtensions.WriteQuaternion;
            global::Mirror.Writer<global::UnityEngine.Quaternion?>.write = global::Mirror.NetworkWriterExtensions.WriteQuaternionNullable;
            global::Mirror.Writer<global::UnityEngine.Rect>.write = global::Mirror.NetworkWriterExtensions.WriteRect;
            global::Mirror.Writer<global::UnityEngine.Rect?>.write = global::Mirror.NetworkWriterExtensions.WriteRectNullable;
            global::Mirror.Writer<global::UnityEngine.Plane>.write = global::Mirror.NetworkWriterExtensions.WritePlane;
            global::Mirror.Writer<global::UnityEngine.Plane?>.write = global::Mirror.NetworkWriterExtensions.WritePlaneNullable;
            global::Mirror.Writer<global::UnityEngine.Ray>.write = global::Mirror.NetworkWriterExtensions.WriteRay;
            global::Mirror.Writer<global::UnityEngine.Ray?>.write = global::Mirror.NetworkWriterExtensions.WriteRayNullable;
            global::Mirror.Writer<global::UnityEngine.LayerMask>.write = global::Mirror.NetworkWriterExtensions.WriteLayerMask;
            global::Mirror.Writer<global::UnityEngine.LayerMask?>.write = global::Mirror.NetworkWriterExtensions.WriteLayerMaskNullable;
            global::Mirror.Writer<global::UnityEngine.Matrix4x4>.write = global::Mirror.NetworkWriterExtensions.WriteMatrix4x4;
            global::Mirror.Writer<global::UnityEngine.Matrix4x4?>.write = global::Mirror.NetworkWriterExtensions.WriteMatrix4x4Nullable;
            // Guid and the engine object types below are registered so that they can appear as
            // members of serialized types.
            global::Mirror.Writer<global::System.Guid>.write = global::Mirror.NetworkWriterExtensions.WriteGuid;
            global::Mirror.Writer<global::System.Guid?>.write = global::Mirror.NetworkWriterExtensions.WriteGuidNullable;
            global::Mirror.Writer<global::Mirror.NetworkIdentity>.write = global::Mirror.NetworkWriterExtensions.WriteNetworkIdentity;
            global::Mirror.Writer<global::Mirror.NetworkBehaviour>.write = global::Mirror.NetworkWriterExtensions.WriteNetworkBehaviour;
            global::Mirror.Writer<global::UnityEngine.Transform>.write = global::Mirror.NetworkWriterExtensions.WriteTransform;
            global::Mirror.Writer<global::UnityEngine.GameObject>.write = global::Mirror.NetworkWriterExtensions.WriteGameObject;
            global::Mirror.Writer<global::System.Uri>.write = global::Mirror.NetworkWriterExtensions.WriteUri;
            global::Mirror.Writer<global::UnityEngine.Texture2D>.write = global::Mirror.NetworkWriterExtensions.WriteTexture2D;
            global::Mirror.Writer<global::UnityEngine.Sprite>.write = global::Mirror.NetworkWriterExtensions.WriteSprite;
            global::Mirror.Writer<global::System.DateTime>.write = global::Mirror.NetworkWriterExtensions.WriteDateTime;
            global::Mirror.Writer<global::System.DateTime?>.write = global::Mirror.NetworkWriterExtensions.WriteDateTimeNullable;
            // From here on, each message type is bound to its _Write method above, which lets
            // generic code reach it through Writer<T>.write.
            global::Mirror.Writer<global::Mirror.TimeSnapshotMessage>.write = _Write_Mirror_002ETimeSnapshotMessage_0024Mirror_002EGeneratedNetworkCode_002D_003ETimeSnapshotMessage;
            global::Mirror.Writer<global::Mirror.ReadyMessage>.write = _Write_Mirror_002EReadyMessage_0024Mirror_002EGeneratedNetworkCode_002D_003EReadyMessage;
            global::Mirror.Writer<global::Mirror.NotReadyMessage>.write = _Write_Mirror_002ENotReadyMessage_0024Mirror_002EGeneratedNetworkCode_002D_003ENotReadyMessage;
            global::Mirror.Writer<global::Mirror.AddPlayerMessage>.write = _Write_Mirror_002EAddPlayerMessage_0024Mirror_002EGeneratedNetworkCode_002D_003EAddPlayerMessage;
            global::Mirror.Writer<global::Mirror.SceneMessage>.write = _Write_Mirror_002ESceneMessage_0024Mirror_002EGeneratedNetworkCode_002D_003ESceneMessage;
            global::Mirror.Writer<global::Mirror.SceneOperation>.write = _Write_Mirror_002ESceneOperation_0024Mirror_002EGeneratedNetworkCode_002D_003ESceneOperation;
            global::Mirror.Writer<global::Mirror.CommandMessage>.write = _Write_Mirror_002ECommandMessage_0024Mirror_002EGeneratedNetworkCode_002D_003ECommandMessage;
            global::Mirror.Writer<global::Mirror.RpcMessage>.write = _Write_Mirror_002ERpcMessage_0024Mirror_002EGeneratedNetworkCode_002D_003ERpcMessage;
            global::Mirror.Writer<global::Mirror.SpawnMessage>.write = _Write_Mirror_002ESpawnMessage_0024Mirror_002EGeneratedNetworkCode_002D_003ESpawnMessage;
            global::Mirror.Writer<global::Mirror.ChangeOwnerMessage>.write = _Write_Mirror_002EChangeOwnerMessage_0024Mirror_002EGeneratedNetworkCode_002D_003EChangeOwnerMessage;
            global::Mirror.Writer<global::Mirror.ObjectSpawnStartedMessage>.write = _Write_Mirror_002EObjectSpawnStartedMessage_0024Mirror_002EGeneratedNetworkCode_002D_003EObjectSpawnStartedMessage;
            global::Mirror.Writer<global::Mirror.ObjectSpawnFinishedMessage>.write = _Write_Mirror_002EObjectSpawnFinishedMessage_0024Mirror_002EGeneratedNetworkCode_002D_003EObjectSpawnFinishedMessage;
            global::Mirror.Writer<global::Mirror.ObjectDestroyMessage>.write = _Write_Mirror_002EObjectDestroyMessage_0024Mirror_002EGeneratedNetworkCode_002D_003EObjectDestroyMessage;
            global::Mirror.Writer<global::Mirror.ObjectHideMessage>.write = _Write_Mirror_002EObjectHideMessage_0024Mirror_002EGeneratedNetworkCode_002D_003EObjectHideMessage;
            global::Mirror.Writer<global::Mirror.EntityStateMessage>.write = _Write_Mirror_002EEntityStateMessage_0024Mirror_002EGeneratedNetworkCode_002D_003EEntityStateMessage;
            global::Mirror.Writer<global::Mirror.NetworkPingMessage>.write = _Write_Mirror_002ENetworkPingMessage_0024Mirror_002EGeneratedNetworkCode_002D_003ENetworkPingMessage;
            global::Mirror.Writer<global::Mirror.NetworkPongMessage>.write = _Write_Mirror_002ENetworkPongMessage_0024Mirror_002EGeneratedNetworkCode_002D_003ENetworkPongMessage;
            // ITransient uses writeTransient from TransientMirrorMultiplayerExtension rather than
            // a method in this file. The List<ITransient> writer depends on this element entry.
            global::Mirror.Writer<global::Quantum.Core.Data.Transient.ITransient>.write = global::Quantum.Core.Data.Transient.TransientMirrorMultiplayerExtension.writeTransient;
            global::Mirror.Writer<global::Quantum.Seed.Modules.Multiplayer.Data.CreatePlayerMessage>.write = _Write_Quantum_002ESeed_002EModules_002EMultiplayer_002EData_002ECreatePlayerMessage_0024Mirror_002EGeneratedNetworkCode_002D_003ECreatePlayerMessage;
            // These are the enum writers defined above, each sending its value as an int.
            global::Mirror.Writer<global::Hydroponic.EmployeeSystem.EEmployeeAction>.write = _Write_Hydroponic_002EEmployeeSystem_002EEEmployeeAction;
            global::Mirror.Writer<global::Hydroponic.EmployeeSystem.EEmployeeWorkType>.write = _Write_Hydroponic_002EEmployeeSystem_002EEEmployeeWorkType;
            global::Mirror.Writer<global::System.Collections.Generic.List<global::Quantum.Core.Data.Transient.ITransient>>.write = _Write_System_002ECollections_002EGeneric_002EList_00601_003CQuantum_002ECore_002EData_002ETransient_002EITransient_003E;
            global::Mirror.Writer<global::Aquaponics.Payment.EPaymentType>.write = _Write_Aquaponics_002EPayment_002EEPaymentType;
            global::Mirror.Writer<global::Aquaponics.Commodity.ECommodityType>.write = _Write_Aquaponics_002ECommodity_002EECommodityType;
            // BoxObject reuses the non-generic WriteNetworkBehaviour. This method group converts
            // to a BoxObject writer only because BoxObject derives from NetworkBehaviour. Delegate
            // conversion accepts a method whose parameter type is a base of the delegate's
            // parameter type.
            global::Mirror.Writer<global::Aquaponics.Box.BoxObject>.write = global::Mirror.NetworkWriterExtensions.WriteNetworkBehaviour;
            // The readers follow, one for each writer above and in the same sequence, so a type
            // added to one list needs an entry in the other.
            global::Mirror.Reader<byte>.read = global::Mirror.NetworkReaderExtensions.ReadByte;
            global::Mirror.Reader<byte?>.read = global::Mirror.NetworkReaderExtensions.ReadByteNullable;
            global::Mirror.Reader<sbyte>.read = global::Mirror.NetworkReaderExtensions.ReadSByte;
            global::Mirror.Reader<sbyte?>.read = global::Mirror.NetworkReaderExtensions.ReadSByteNullable;
            global::Mirror.Reader<char>.read = global::Mirror.NetworkReaderExtensions.ReadChar;
            global::Mirror.Reader<char?>.read = global::Mirror.NetworkReaderExtensions.ReadCharNullable;
            global::Mirror.Reader<bool>.read = global::Mirror.NetworkReaderExtensions.ReadBool;
            global::Mirror.Reader<bool?>.read = global::Mirror.NetworkReaderExtensions.ReadBoolNullable;
            global::Mirror.Reader<short>.read = global::Mirror.NetworkReaderExtensions.ReadShort;
            global::Mirror.Reader<short?>.read = global::Mirror.NetworkReaderExtensions.ReadShortNullable;
            global::Mirror.Reader<ushort>.read = global::Mirror.NetworkReaderExtensions.ReadUShort;
            global::Mirror.Reader<ushort?>.read = global::Mirror.NetworkReaderExtensions.ReadUShortNullable;
            global::Mirror.Reader<int>.read = global::Mirror.NetworkReaderExtensions.ReadInt;
            global::Mirror.Reader<int?>.read = global::Mirror.NetworkReaderExtensions.ReadIntNullable;
            global::Mirror.Reader<uint>.read = global::Mirror.NetworkReaderExtensions.ReadUInt;
            global::Mirror.Reader<uint?>.read = global::Mirror.NetworkReaderExtensions.ReadUIntNullable;
            global::Mirror.Reader<long>.read = global::Mirror.NetworkReaderExtensions.ReadLong;
            global::Mirror.Reader<long?>.read = global::Mirror.NetworkReaderExtensions.ReadLongNullable;
            global::Mirror.Reader<ulong>.read = global::Mirror.NetworkReaderExtensions.ReadULong;
            global::Mirror.Reader<ulong?>.read = global::Mirror.NetworkReaderExtensions.ReadULongNullable;
            global::Mirror.Reader<float>.read = global::Mirror.NetworkReaderExtensions.ReadFloat;
            global::Mirror.Reader<float?>.read = global::Mirror.NetworkReaderExtensions.ReadFloatNullable;
            global::Mirror.Reader<double>.read = global::Mirror.NetworkReaderExtensions.ReadDouble;
            global::Mirror.Reader<double?>.read = global::Mirror.NetworkReaderExtensions.ReadDoubleNullable;
            global::Mirror.Reader<decimal>.read = global::Mirror.NetworkReaderExtensions.ReadDecimal;
            global::Mirror.Reader<decimal?>.read = global::Mirror.NetworkReaderExtensions.ReadDecimalNullable;
            global::Mirror.Reader<string>.read = global::Mirror.NetworkReaderExtensions.ReadString;
            global::Mirror.Reader<byte[]>.read = global::Mirror.NetworkReaderExtensions.ReadBytesAndSize;
            global::Mirror.Reader<global::System.ArraySegment<byte>>.read = global::Mirror.NetworkReaderExtensions.ReadArraySegmentAndSize;
            global::Mirror.Reader<global::UnityEngine.Vector2>.read = global::Mirror.NetworkReaderExtensions.ReadVector2;
            global::Mirror.Reader<global::UnityEngine.Vector2?>.read = global::Mirror.NetworkReaderExtensions.ReadVector2Nullable;
            global::Mirror.Reader<global::UnityEngine.Vector3>.read = global::Mirror.NetworkReaderExtensions.ReadVector3;
            global::Mirror.Reader<global::UnityEngine.Vector3?>.read = global::Mirror.NetworkReaderExtensions.ReadVector3Nullable;
            global::Mirror.Reader<global::UnityEngine.Vector4>.read = global::Mirror.NetworkReaderExtensions.ReadVector4;
            global::Mirror.Reader<global::UnityEngine.Vector4?>.read = global::Mirror.NetworkReaderExtensions.ReadVector4Nullable;
            global::Mirror.Reader<global::UnityEngine.Vector2Int>.read = global::Mirror.NetworkReaderExtensions.ReadVector2Int;
            global::Mirror.Reader<global::UnityEngine.Vector2Int?>.read = global::Mirror.NetworkReaderExtensions.ReadVector2IntNullable;
            global::Mirror.Reader<global::UnityEngine.Vector3Int>.read = global::Mirror.NetworkReaderExtensions.ReadVector3Int;
            global::Mirror.Reader<global::UnityEngine.Vector3Int?>.read = global::Mirror.NetworkReaderExtensions.ReadVector3IntNullable;
            global::Mirror.Reader<global::UnityEngine.Color>.read = global::Mirror.NetworkReaderExtensions.ReadColor;
            global::Mirror.Reader<global::UnityEngine.Color?>.read = global::Mirror.NetworkReaderExtensions.ReadColorNullable;
            global::Mirror.Reader<global::UnityEngine.Color32>.read = global::Mirror.NetworkReaderExtensions.ReadColor32;
            global::Mirror.Reader<global::UnityEngine.Color32?>.read = global::Mirror.NetworkReaderExtensions.ReadColor32Nullable;
            global::Mirror.Reader<global::UnityEngine.Quaternion>.read = global::Mirror.NetworkReaderExtensions.ReadQuaternion;
            global::Mirror.Reader<global::UnityEngine.Quaternion?>.read = global::Mirror.NetworkReaderExtensions.ReadQuaternionNullable;
            global::Mirror.Reader<global::UnityEngine.Rect>.read = global::Mirror.NetworkReaderExtensions.ReadRect;
            global::Mirror.Reader<global::UnityEngine.Rect?>.read = global::Mirror.NetworkReaderExtensions.ReadRectNullable;
            global::Mirror.Reader<global::UnityEngine.Plane>.read = global::Mirror.NetworkReaderExtensions.ReadPlane;
            global::Mirror.Reader<global::UnityEngine.Plane?>.read = global::Mirror.NetworkReaderExtensions.ReadPlaneNullable;
            global::Mirror.Reader<global::UnityEngine.Ray>.read = global::Mirror.NetworkReaderExtensions.ReadRay;
            global::Mirror.Reader<global::UnityEngine.Ray?>.read = global::Mirror.NetworkReaderExtensions.ReadRayNullable;
            global::Mirror.Reader<global::UnityEngine.LayerMask>.read = global::Mirror.NetworkReaderExtensions.ReadLayerMask;
            global::Mirror.Reader<global::UnityEngine.LayerMask?>.read = global::Mirror.NetworkReaderExtensions.ReadLayerMaskNullable;
            global::Mirror.Reader<global::UnityEngine.Matrix4x4>.read = global::Mirror.NetworkReaderExtensions.ReadMatrix4x4;
            global::Mirror.Reader<global::UnityEngine.Matrix4x4?>.read = global::Mirror.NetworkReaderExtensions.ReadMatrix4x4Nullable;
            global::Mirror.Reader<global::System.Guid>.read = global::Mirror.NetworkReaderExtensions.ReadGuid;
            global::Mirror.Reader<global::System.Guid?>.read = global::Mirror.NetworkReaderExtensions.ReadGuidNullable;
            global::Mirror.Reader<global::Mirror.NetworkIdentity>.read = global::Mirror.NetworkReaderExtensions.ReadNetworkIdentity;
            global::Mirror.Reader<global::Mirror.NetworkBehaviour>.read = global::Mirror.NetworkReaderExtensions.ReadNetworkBehaviour;
            // NetworkBehaviourSyncVar has a reader assigned here, but this method has no matching
            // Writer<T>.write assignment for it.
            global::Mirror.Reader<global::Mirror.NetworkBehaviourSyncVar>.read = global::Mirror.NetworkReaderExtensions.ReadNetworkBehaviourSyncVar;
            global::Mirror.Reader<global::UnityEngine.Transform>.read = global::Mirror.NetworkReaderExtensions.ReadTransform;
            global::Mirror.Reader<global::UnityEngine.GameObject>.read = global::Mirror.NetworkReaderExtensions.ReadGameObject;
            global::Mirror.Reader<global::System.Uri>.read = global::Mirror.NetworkReaderExtensions.ReadUri;
            global::Mirror.Reader<global::UnityEngine.Texture2D>.read = global::Mirror.NetworkReaderExtensions.ReadTexture2D;
            global::Mirror.Reader<global::UnityEngine.Sprite>.read = global::Mirror.NetworkReaderExtensions.ReadSprite;
            global::Mirror.Reader<global::System.DateTime>.read = global::Mirror.NetworkReaderExtensions.ReadDateTime;
            global::Mirror.Reader<global::System.DateTime?>.read = global::Mirror.NetworkReaderExtensions.ReadDateTimeNullable;
            // These are the message readers, each bound to the matching _Read method above.
            global::Mirror.Reader<global::Mirror.TimeSnapshotMessage>.read = _Read_Mirror_002ETimeSnapshotMessage_0024Mirror_002EGeneratedNetworkCode_002D_003ETimeSnapshotMessage;
            global::Mirror.Reader<global::Mirror.ReadyMessage>.read = _Read_Mirror_002EReadyMessage_0024Mirror_002EGeneratedNetworkCode_002D_003EReadyMessage;
            global::Mirror.Reader<global::Mirror.NotReadyMessage>.read = _Read_Mirror_002ENotReadyMessage_0024Mirror_002EGeneratedNetworkCode_002D_003ENotReadyMessage;
            global::Mirror.Reader<global::Mirror.AddPlayerMessage>.read = _Read_Mirror_002EAddPlayerMessage_0024Mirror_002EGeneratedNetworkCode_002D_003EAddPlayerMessage;
            global::Mirror.Reader<global::Mirror.SceneMessage>.read = _Read_Mirror_002ESceneMessage_0024Mirror_002EGeneratedNetworkCode_002D_003ESceneMessage;
            global::Mirror.Reader<global::Mirror.SceneOperation>.read = _Read_Mirror_002ESceneOperation_0024Mirror_002EGeneratedNetworkCode_002D_003ESceneOperation;
            global::Mirror.Reader<global::Mirror.CommandMessage>.read = _Read_Mirror_002ECommandMessage_0024Mirror_002EGeneratedNetworkCode_002D_003ECommandMessage;
            global::Mirror.Reader<global::Mirror.RpcMessage>.read = _Read_Mirror_002ERpcMessage_0024Mirror_002EGeneratedNetworkCode_002D_003ERpcMessage;
            global::Mirror.Reader<global::Mirror.SpawnMessage>.read = _Read_Mirror_002ESpawnMessage_0024Mirror_002EGeneratedNetworkCode_002D_003ESpawnMessage;
            global::Mirror.Reader<global::Mirror.ChangeOwnerMessage>.read = _Read_Mirror_002EChangeOwnerMessage_0024Mirror_002EGeneratedNetworkCode_002D_003EChangeOwnerMessage;
            global::Mirror.Reader<global::Mirror.ObjectSpawnStartedMessage>.read = _Read_Mirror_002EObjectSpawnStartedMessage_0024Mirror_002EGeneratedNetworkCode_002D_003EObjectSpawnStartedMessage;
            global::Mirror.Reader<global::Mirror.ObjectSpawnFinishedMessage>.read = _Read_Mirror_002EObjectSpawnFinishedMessage_0024Mirror_002EGeneratedNetworkCode_002D_003EObjectSpawnFinishedMessage;
            global::Mirror.Reader<global::Mirror.ObjectDestroyMessage>.read = _Read_Mirror_002EObjectDestroyMessage_0024Mirror_002EGeneratedNetworkCode_002D_003EObjectDestroyMessage;
            global::Mirror.Reader<global::Mirror.ObjectHideMessage>.read = _Read_Mirror_002EObjectHideMessage_0024Mirror_002EGeneratedNetworkCode_002D_003EObjectHideMessage;
            global::Mirror.Reader<global::Mirror.EntityStateMessage>.read = _Read_Mirror_002EEntityStateMessage_0024Mirror_002EGeneratedNetworkCode_002D_003EEntityStateMessage;
            global::Mirror.Reader<global::Mirror.NetworkPingMessage>.read = _Read_Mirror_002ENetworkPingMessage_0024Mirror_002EGeneratedNetworkCode_002D_003ENetworkPingMessage;
            global::Mirror.Reader<global::Mirror.NetworkPongMessage>.read = _Read_Mirror_002ENetworkPongMessage_0024Mirror_002EGeneratedNetworkCode_002D_003ENetworkPongMessage;
            // readTransient from TransientMirrorMultiplayerExtension decodes single ITransient
            // values, and the List<ITransient> reader relies on it for each element.
            global::Mirror.Reader<global::Quantum.Core.Data.Transient.ITransient>.read = global::Quantum.Core.Data.Transient.TransientMirrorMultiplayerExtension.readTransient;
            global::Mirror.Reader<global::Quantum.Seed.Modules.Multiplayer.Data.CreatePlayerMessage>.read = _Read_Quantum_002ESeed_002EModules_002EMultiplayer_002EData_002ECreatePlayerMessage_0024Mirror_002EGeneratedNetworkCode_002D_003ECreatePlayerMessage;
            global::Mirror.Reader<global::Hydroponic.EmployeeSystem.EEmployeeAction>.read = _Read_Hydroponic_002EEmployeeSystem_002EEEmployeeAction;
            global::Mirror.Reader<global::Hydroponic.EmployeeSystem.EEmployeeWorkType>.read = _Read_Hydroponic_002EEmployeeSystem_002EEEmployeeWorkType;
            // Registers the list reader. ReadList decodes elements with the ITransient reader
            // assigned a few lines earlier, so both entries are needed.
            global::Mirror.Reader<global::System.Collections.Generic.List<global::Quantum.Core.Data.Transient.ITransient>>.read = _Read_System_002ECollections_002EGeneric_002EList_00601_003CQuantum_002ECore_002EData_002ETransient_002EITransient_003E;
            global::Mirror.Reader<global::Aquaponics.Payment.EPaymentType>.read = _Read_Aquaponics_002EPayment_002EEPaymentType;
            global::Mirror.Reader<global::Aquaponics.Commodity.ECommodityType>.read = _Read_Aquaponics_002ECommodity_002EECommodityType;
            // Unlike the writer, the reader uses the generic ReadNetworkBehaviour<BoxObject>.
            // Delegate conversion only accepts a method whose return type equals or derives from
            // the delegate's. A non-generic version returning NetworkBehaviour could not bind to a
            // reader that must return BoxObject, whereas the generic overload returns BoxObject
            // directly.
            global::Mirror.Reader<global::Aquaponics.Box.BoxObject>.read = global::Mirror.NetworkReaderExtensions.ReadNetworkBehaviour<global::Aquaponics.Box.BoxObject>;
        }
    }
}

/*
 * Packs a marshalable value or a UTF-8 string into the public message byte array. CreateMessage
 * and CreateMessageFromString append the E_MESSAGE_ID as one trailing byte after the payload,
 * while CreateMessage2 writes only the payload.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

internal class MPMessage
{
	public byte ID;
	public byte[] message;
	
	public MPMessage()
	{
	}
	
	public void CreateMessage( E_MESSAGE_ID id, object anything )
	{
		int size = Marshal.SizeOf( anything );
		
		// One extra byte holds the id: an 8-byte structure gives a 9-byte array, with the payload
		// in 0–7 and the id at 8.
		message = new byte[size+1];
		// Pinning fixes the array in memory while StructureToPtr writes to its address; the handle
		// is freed at the end.
		GCHandle pinnedPacket = GCHandle.Alloc( message, GCHandleType.Pinned );
		IntPtr packet = pinnedPacket.AddrOfPinnedObject();
		Marshal.StructureToPtr(anything, packet, false);
		
		byte[] _temp = new byte[size];
		Marshal.Copy(packet, _temp, 0, size);
		Buffer.BlockCopy( _temp, 0, message, 0, size );
		
		message[size] = (byte)id;
		
		pinnedPacket.Free();
	}
	
	public void CreateMessageFromString( E_MESSAGE_ID id, string str )
	{
		byte[] _temp = System.Text.Encoding.UTF8.GetBytes(str);
		
		message = new byte[_temp.Length + 1];
		
		_temp.CopyTo( message, 0 );
		message[_temp.Length] = (byte)id;
	}
	
	public void CreateMessage2( E_MESSAGE_ID id, object anything )
	{
		int size = Marshal.SizeOf( anything );
		
		message = new byte[size];
		GCHandle pinnedPacket = GCHandle.Alloc( message, GCHandleType.Pinned );
		IntPtr packet = pinnedPacket.AddrOfPinnedObject();
		Marshal.StructureToPtr(anything, packet, false);
		
		byte[] _temp = new byte[size];
		Marshal.Copy(packet, _temp, 0, size);
		Buffer.BlockCopy( _temp, 0, message, 0, size );
		
		pinnedPacket.Free();
	}
}

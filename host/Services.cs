// The start's commands that play the outside services' part, as the physics reports play the
// engine's: raise a stand-in's event (an ad cached or watched, a photo picked, an alert's button),
// name the opponent that matchmaking finds, hand in the peer's messages and print the game's own.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using GooglePlayGames;
using UnityEngine;

public partial class Commands
{
	/// <summary>The struct that each message id carries; the other ids carry text.</summary>
	static readonly Dictionary<E_MESSAGE_ID, Type> payloads = new Dictionary<E_MESSAGE_ID, Type> {
		{ E_MESSAGE_ID.MESSAGE_ID_BEFORE_SHOT, typeof(MP_MES_BEFORE_SHOOT) }, { E_MESSAGE_ID.MESSAGE_ID_TABLE_SYNC, typeof(MP_MES_SYNC_TABLE) },
		{ E_MESSAGE_ID.MESSAGE_ID_CMD, typeof(MP_MES_CMD) }, { E_MESSAGE_ID.MES_ID_STATE, typeof(MP_MES_STATE) },
		{ E_MESSAGE_ID.MES_ID_PLAYER_INFO, typeof(MP_MES_PLAYER_INFO) } };

	/// <summary>The message fields that hold a value of the game's enums, typed and printed by name.</summary>
	static readonly Dictionary<string, Type> fieldEnums = new Dictionary<string, Type> { { "cmd", typeof(E_MP_CMD) }, { "state", typeof(E_MP_GAME_STATE) } };

	/// <summary>How many of the messages that the game sent have been printed.</summary>
	int sentShown = PlayGamesService.sentMessages.Count;

	/// <summary>Runs raise, peer, recv and sent; false for any other command.</summary>
	bool RunService(string[] w)
	{
		switch (w[0])
		{
			case "raise":
				Raise(w);
				Frames(1);
				return true;
			case "peer":
				PlayGamesService.opponentId = w[1] == "none" ? null : w[1];
				return true;
			case "recv":
				E_MESSAGE_ID id = (E_MESSAGE_ID)Enum.Parse(typeof(E_MESSAGE_ID), w[1]);
				MPMessage message = new MPMessage();
				Type payload;
				if (!payloads.TryGetValue(id, out payload))
					message.CreateMessageFromString(id, string.Join(" ", w, 2, w.Length - 2));
				else
				{
					object fields = Activator.CreateInstance(payload);
					for (int i = 2; i < w.Length; i++) Set(fields, w[i], '=');
					message.CreateMessage(id, fields);
				}
				PlayGamesService.RaiseMessageReceived(PlayGamesService.opponentId ?? "peer", message.message);
				return true;
			case "sent":
				List<byte[]> sent = PlayGamesService.sentMessages;
				for (; sentShown < sent.Count; sentShown++) output.WriteLine(Describe(sent[sentShown]));
				return true;
		}
		return false;
	}

	/// <summary>raise TYPE.METHOD [ARG ...]: calls a stand-in's public static Raise... method with the
	/// arguments converted to its parameters' types.</summary>
	void Raise(string[] w)
	{
		int dot = w[1].LastIndexOf('.');
		Type type = typeof(Engine).Assembly.GetType(w[1].Substring(0, Math.Max(dot, 0)));
		string name = w[1].Substring(dot + 1);
		MethodInfo raise = type == null || !name.StartsWith("Raise") ? null
			: Array.Find(type.GetMethods(BindingFlags.Public | BindingFlags.Static), m => m.Name == name && m.GetParameters().Length == w.Length - 2);
		if (raise == null) output.WriteLine("? no stand-in event " + w[1] + " with " + (w.Length - 2) + " arguments");
		else raise.Invoke(null, Array.ConvertAll(raise.GetParameters(), p => Value(w[p.Position + 2], p.ParameterType)));
	}

	/// <summary>A message as recv takes it: its id, then its fields read back by the game's own
	/// ByteArrayTo... method, or its text.</summary>
	static string Describe(byte[] bytes)
	{
		E_MESSAGE_ID id = (E_MESSAGE_ID)bytes[bytes.Length - 1];
		Type payload;
		if (!payloads.TryGetValue(id, out payload)) return id + " " + Encoding.UTF8.GetString(bytes, 0, bytes.Length - 1);
		MethodInfo read = Array.Find(typeof(ScGameCenterDataObject).GetMethods(BindingFlags.Public | BindingFlags.Static), m => m.Name.StartsWith("ByteArrayTo") && m.ReturnType == payload);
		object fields = read.Invoke(null, new object[] { bytes });
		StringBuilder text = new StringBuilder(id.ToString());
		foreach (FieldInfo f in payload.GetFields())
		{
			object v = f.GetValue(fields);
			Type typed;
			if (fieldEnums.TryGetValue(f.Name, out typed)) v = Enum.ToObject(typed, v);
			if (v is Vector3) { Vector3 p = (Vector3)v; v = string.Join(",", p.x.ToString(CultureInfo.InvariantCulture), p.y.ToString(CultureInfo.InvariantCulture), p.z.ToString(CultureInfo.InvariantCulture)); }
			text.Append(" " + f.Name + "=" + Convert.ToString(v, CultureInfo.InvariantCulture));
		}
		return text.ToString();
	}
}

// What the physics engine would report on the table: the start has no dynamics, so a command
// says which ball hits which, which cushion or pocket a ball meets, and when all balls rest.
// Each report is the OnCollisionEnter that Unity sends to both bodies.
using UnityEngine;

public static class Table
{
	public static Collider Ball(string no) { return GameObject.Find(no).collider; }

	/// <summary>Cushion n: Rail0..5 on the pool table, BantCollider0..3 on the carom table.</summary>
	public static Collider Cushion(int n) { return GameObject.Find((Application.loadedLevel == 2 ? "BantCollider" : "Rail") + n).collider; }

	public static void Hit(Collider a, Collider b)
	{
		Vector3 relative = (a.attachedRigidbody != null ? a.attachedRigidbody.velocity : Vector3.zero) - (b.attachedRigidbody != null ? b.attachedRigidbody.velocity : Vector3.zero);
		Vector3 point = (a.transform.position + b.transform.position) * 0.5f;
		Send(a, b, point, relative);
		Send(b, a, point, -relative);
	}

	static void Send(Collider self, Collider other, Vector3 point, Vector3 relative)
	{
		Collision c = new Collision { collider = other, relativeVelocity = relative };
		c.contacts = new[] { new ContactPoint { point = point, normal = (self.transform.position - other.transform.position).normalized, thisCollider = self, otherCollider = other } };
		self.gameObject.SendMessage("OnCollisionEnter", c, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>The ball falls into pocket n: it is moved into the pocket, which reports the hit.</summary>
	public static void Pot(Collider ball, int n)
	{
		Collider hole = GameObject.Find("HoleCollider" + n).collider;
		ball.transform.position = hole.transform.position;
		Hit(hole, ball);
	}

	/// <summary>The ball ends its roll at x, z: on the bed, or off the table on the floor 10 below.</summary>
	public static void Roll(Collider ball, float x, float z)
	{
		Bounds table = GameObject.Find("Table").collider.bounds;
		bool off = Mathf.Abs(x - table.center.x) > table.extents.x || Mathf.Abs(z - table.center.z) > table.extents.z;
		ball.transform.position = new Vector3(x, off ? table.max.y - 10f : ball.transform.position.y, z);
	}

	/// <summary>All balls come to rest.</summary>
	public static void Rest()
	{
		foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
			if (new CLib().isNumeric(body.name)) body.Sleep();
	}
}

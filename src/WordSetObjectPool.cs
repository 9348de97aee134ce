/*
 * Registers itself as the SingleInstance in Awake and forwards New, Return and Clear to the
 * ObjectPoolSimple on the same object, looked up on first use.
 */
using UnityEngine;

public class WordSetObjectPool : SingleInstance<WordSetObjectPool> {

	private ObjectPoolSimple _op;
	private ObjectPoolSimple objectPool
	{
		get
		{
			if (_op == null) {
				_op = GetComponent<ObjectPoolSimple> ();
			}

			return _op;
		}
	}

	void Awake()
	{
		SingleInstance<WordSetObjectPool>.Instance = this;
	}

	public GameObject New()
	{
		return objectPool.New ();
	}

	public void Return(GameObject gobj)
	{
		objectPool.Return (gobj);
	}

	public void Clear()
	{
		objectPool.Clear ();
	}
}

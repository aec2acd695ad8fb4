/*
 * Caches one creator-made value per key; lookups read without locking, and a miss runs the creator
 * outside the lock, then under the lock stores the value in a fresh copy of the dictionary and
 * swaps that in.
 */
using System;
using System.Collections.Generic;

namespace Newtonsoft.Json.Utilities
{
internal class ThreadSafeStore<TKey, TValue>
{
	private Dictionary<TKey, TValue> _store;
	private readonly object _lock = new object();
	private readonly Func<TKey, TValue> _creator;

	public ThreadSafeStore(Func<TKey, TValue> creator)
	{
		if (creator == null)
		{
			throw new ArgumentNullException("creator");
		}

		_creator = creator;
	}

	public TValue Get(TKey key)
	{
		if (_store == null)
		{
			return AddValue(key);
		}

		TValue value;
		if (!_store.TryGetValue(key, out value))
		{
			return AddValue(key);
		}

		return value;
	}

	private TValue AddValue(TKey key)
	{
		// Under contention the creator can run twice for one key; this result is dropped if
		// another thread stored first.
		TValue value = _creator(key);

		lock (_lock)
		{
			if (_store == null)
			{
				_store = new Dictionary<TKey, TValue>();
				_store[key] = value;
			}
			else
			{
// double check locking
				TValue value2;
				if (_store.TryGetValue(key, out value2))
				{
					return value2;
				}

				Dictionary<TKey, TValue> dictionary = new Dictionary<TKey, TValue>(_store);
				dictionary[key] = value;

				_store = dictionary;
			}

			return value;
		}
	}
}
}

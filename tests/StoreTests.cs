/*
 * Checks that the store runs its factory once per distinct key and returns that same cached
 * instance on later lookups.
 */
using Newtonsoft.Json.Utilities;
using Xunit;

public class StoreTests
{
	[Fact]
	public void GetCreatesAValueOncePerKey()
	{
		int created = 0;
		ThreadSafeStore<string, object> store = new ThreadSafeStore<string, object>(key => { created++; return new object(); });
		object a = store.Get("a");
		Assert.Same(a, store.Get("a"));
		Assert.NotSame(a, store.Get("b"));
		Assert.Same(a, store.Get("a"));
		// Four lookups over the two keys "a" and "b" should run the factory exactly twice.
		Assert.Equal(2, created);
	}
}

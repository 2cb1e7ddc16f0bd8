/*
 * Defines the storage contract used by GoalRepository and implements it over one SQLite
 * connection, creating the Goal table with an implicit primary key on construction. Inserts, reads
 * and updates all take the same lock, so calls from timer threads and the UI run one at a time.
 */
namespace DailyGoalsLibrary
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	public interface IDataSource
	{
		void Insert<T>(T obj) where T : new();
		IEnumerable<T> GetAll<T>(Func<T, bool> filter = null) where T : new();
		void Update<T>(T obj) where T : new();
	}

	public class SQLiteDataSource : IDataSource
	{
		object lockObject;
		SQLite.SQLiteConnection db;

		public SQLiteDataSource(string path)
		{
			this.lockObject = new object();

			this.db = new SQLite.SQLiteConnection(path, false);
			this.db.CreateTable<Goal>(SQLite.CreateFlags.ImplicitPK);
		}

		public void Insert<T>(T obj) where T : new()
		{
			lock (this.lockObject)
			{
				this.db.Insert(obj);
			}
		}

		public IEnumerable<T> GetAll<T>(Func<T, bool> filter = null) where T : new()
		{
			IEnumerable<T> enumerable = null;
			lock (this.lockObject)
			{
				if (filter == null)
				{
					// The rows are read while the lock is held, so no Update runs meanwhile.
					enumerable = this.db.Table<T>().ToList();
				}
				else
				{
					// Because filter is a delegate, not an expression, this is LINQ over objects:
					// rows are read and then filtered in memory.
					enumerable = this.db.Table<T>().Where(filter).ToList();
				}
			}
			// The list is built inside the lock, so callers get a finished snapshot.
			return enumerable;
		}

		public void Update<T>(T obj) where T : new()
		{
			lock (this.lockObject)
			{
				this.db.Update(obj);
			}
		}
	}
}

/*
 * Wraps one EF Core transaction on a DbContext. The constructor opens the transaction at once.
 * Commit or Rollback, sync or async, ends it and then disposes it. Dispose and DisposeAsync
 * dispose whatever is still open. Every ending path sets the stored transaction to null, so a
 * Dispose after Commit returns early, and a using block can commit inside and still dispose on
 * exit.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;
using System.Data;
using System.Threading.Tasks;
using System;

namespace Bellavex.Restaurant.Data;

public class DbContextTransactionWrapper : IDisposable, IAsyncDisposable
{
	private IDbContextTransaction _transaction { get; set; }
	private DbContext _context { get; set; }

	public DbContextTransactionWrapper(DbContext context)
	{
		_context = context;
		_transaction = context.Database.BeginTransaction();
	}

	public DbContextTransactionWrapper(DbContext context, IsolationLevel isolationLevel)
	{
		_context = context;
		_transaction = context.Database.BeginTransaction(isolationLevel);
	}

	public IDbContextTransaction GetTransaction()
	{
		return _transaction;
	}

	public void Rollback()
	{
		_transaction.Rollback();
		DisposeTransaction();
	}

	public async Task RollbackAsync()
	{
		await _transaction.RollbackAsync();
		await DisposeTransactionAsync();
	}

	public void Commit()
	{
		_transaction.Commit();
		DisposeTransaction();
	}

	public async Task CommitAsync()
	{
		await _transaction.CommitAsync();
		await DisposeTransactionAsync();
	}


	public void DisposeTransaction()
	{
		if (_transaction == null)
		{
			return;
		}
		((IDisposable)_transaction).Dispose();
		// Clearing the field is what makes any later dispose call return early.
		_transaction = null;
	}

	public async Task DisposeTransactionAsync()
	{
		if (_transaction == null)
		{
			return;
		}
		await ((IAsyncDisposable)_transaction).DisposeAsync();
		_transaction = null;
	}

	public void Dispose()
	{
		DisposeTransaction();
	}

	public async ValueTask DisposeAsync()
	{
		await DisposeTransactionAsync();
	}
}

/*
 * Bundles an error monitor and a store service that use the same default case settings, with
 * CaseSettings.Elm4Release as the fallback. One constructor creates both objects itself and
 * disposes them on Dispose. The other borrows both from repositories and hands them back to those
 * repositories on Dispose. Enumeration yields the monitor and then the store service.
 */
using Alririo.Collections;
using Alririo.Diagnostics;
using Alririo.Net;
using Alririo.Security;
using Elm.Services;
using Quanotra.Swissdec;
using Quanotra.Swissdec.Security;
using Quanotra.Swissdec.Storage;
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Security.Cryptography.X509Certificates;

namespace Elm.Services
{
	/// <summary>
	/// Represents store services.
	/// </summary>
	public class StoreServices : IStoreServices
	{
		#region Constructors

		public StoreServices(IStoreNodeLocation storeLocation, CaseSettings defaultCaseSettings = null, Boolean stowOnDisposal = false)
		{
			this.DefaultCaseSettings = defaultCaseSettings ?? CaseSettings.Elm4Release;

			// Created before the store service because the store service receives this monitor.
			this.ErrorMonitor = new ErrorMonitor();
			this.StoreService = new StoreService(storeLocation, this.DefaultCaseSettings, this.ErrorMonitor, stowOnDisposal);

			// Both objects are owned here, so Dispose disposes them directly.
			this.disposable = new CompositeDisposable(this.StoreService, this.ErrorMonitor);
		}

		public StoreServices(IStoreServicesRepositories repositories, IStoreNodeLocation storeLocation, CaseSettings defaultCaseSettings, Boolean stowOnDisposal = false)
		{
			this.DefaultCaseSettings = defaultCaseSettings ?? CaseSettings.Elm4Release;

			this.ErrorMonitor = repositories.ErrorMonitorRepository.Get();
			this.StoreService = repositories.StoreServiceRepository.Get(storeLocation, this.DefaultCaseSettings, stowOnDisposal);

			this.disposable = new CompositeDisposable
			(
				Disposable.Create(() => repositories.StoreServiceRepository.Release(this.StoreService)),
				Disposable.Create(() => repositories.ErrorMonitorRepository.Release(this.ErrorMonitor))
			);
		}

		#endregion

		#region IStoreServices Members

		public IErrorMonitor ErrorMonitor
		{
			get;
		}

		public IStoreService StoreService
		{
			get;
		}

		public CaseSettings DefaultCaseSettings
		{
			get;
		}

		/// <summary>
		/// Follows the case settings, so it reflects the Elm4Release configuration when no settings
		/// were passed.
		/// </summary>
		public Configuration DefaultConfiguration => this.DefaultCaseSettings.Configuration;
		
		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			this.disposable.Dispose();
		}

		#endregion

		#region IEnumerable Members

		public IEnumerator<Object> GetEnumerator()
		{
			return this.Items.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		#endregion

		#region Private Properties

		/// <summary>
		/// This iterator re-reads both properties on each enumeration.
		/// </summary>
		private IEnumerable<Object> Items
		{
			get
			{
				yield return this.ErrorMonitor;
				yield return this.StoreService;
			}
		}

		#endregion

		#region Private Fields

		private readonly IDisposable disposable;

		#endregion
	}
}

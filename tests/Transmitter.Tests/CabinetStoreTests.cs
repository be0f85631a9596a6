/*
 * Exercises a cabinet's store directly, without the command line. Each test builds the services of
 * a cabinet folder under a temp folder and gets the store from a StoreRepository, which hands out
 * one shared instance per services until every Get has been matched by a Release. A case is
 * created from a declaration and its cm.json manifest is checked. Once every receiver is
 * completed, the case is stowed into the completed drawer, then loaded from disk and merged into a
 * second cabinet. The nested Cabinet class pairs services with their store and releases them in
 * reverse order.
 */
using System;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using Newtonsoft.Json.Linq;
using Quanotra;
using Quanotra.Swissdec;
using Quanotra.Swissdec.Model;
using Quanotra.Swissdec.Services;
using Quanotra.Swissdec.Storage;
using Quanotra.Swissdec.Storage.Files;
using Quanotra.Swissdec.Transmitter;
using Xunit;

namespace Transmitter.Tests
{
    /// <summary>
    /// The store of a cabinet as 007 ElmCabinet and its commands use it: services of the cabinet
    /// id, the store from the store repository, cases made, stowed and merged through the model.
    /// </summary>
    public class CabinetStoreTests
    {
        /// <summary>
        /// Upper bound for each observable; Timeout turns a stalled operation into a failed test
        /// instead of a hang.
        /// </summary>
        private static readonly TimeSpan Patience = TimeSpan.FromSeconds(30);

        [Fact]
        public void StoreLivesUntilItsLastRelease()
        {
            using (var folder = new TempFolder())
            using (var repositories = new SwissdecServicesRepositories())
            using (var services = new ElmCabinetId(new StoreNodeLocation(folder.Combine("cab")), CaseSettings.Elm4Debug).CreateServices(repositories))
            using (var repository = new StoreRepository())
            {
                // Get counts references, so two Gets need two Releases before the store leaves the
                // repository.
                var store = repository.Get(services);

                Assert.Same(store, repository.Get(services));
                repository.Release(store);
                Assert.Same(store, repository.Single());

                repository.Release(store);
                Assert.Empty(repository);
                // After the last release, Get builds a new store instead of returning the old one.
                Assert.NotSame(store, repository.Get(services));
            }
        }

        [Fact]
        public void CaseFromADeclarationIsStowedLoadedAndMergedIntoAnotherCabinet()
        {
            using (var folder = new TempFolder())
            using (var repositories = new SwissdecServicesRepositories())
            using (var a = new Cabinet(repositories, folder.Combine("a")))
            using (var b = new Cabinet(repositories, folder.Combine("b")))
            {
                // ToArray gathers every case the observable yields, and Wait blocks until it
                // completes or the timeout fails it.
                var created = a.Store.CreateCase(CaseSettings.Elm4Debug, TestData.DeclarationPath, null, new string[0], null).ToArray().Timeout(Patience).Wait();

                var caseId = created.Single().Id;
                // The first case of a cabinet goes into the active drawer as folder 1.
                Assert.Equal(folder.Combine("a", "active", "1"), caseId.Location.FullName);
                var manifest = JObject.Parse(File.ReadAllText(folder.Combine("a", "active", "1", "cm.json")));
                Assert.Equal(caseId.Guid, Guid.Parse((string)manifest["CaseGuid"]));
                Assert.Equal("Debug", (string)manifest["Configuration"]);
                // The manifest records the Elm4Debug settings as Configuration Debug and Version
                // 4.0.
                Assert.Equal(4.0m, (decimal)manifest["Version"]);
                Assert.Equal("Active", (string)manifest["CaseState"]);
                // The test declaration yields these two receivers; they are sorted because the
                // test does not rely on the manifest's order.
                Assert.Equal(new[] { "AVS[#AK1]", "LAA[#UVG1]" }, manifest["Receivers"].Select(r => (string)r["Id"]).OrderBy(n => n));
                Assert.All(manifest["Receivers"], r => Assert.Equal("Ready", (string)r["Step"]));
                // A case that replaces no other one has no links left.
                Assert.All(manifest["Receivers"], r => Assert.Null(r["Next"]));

                // An active case stays where it is.
                a.Store.Stow().Timeout(Patience).Wait();
                // Stowing a case that still has receivers at Ready leaves its files in active/1.
                Assert.True(File.Exists(folder.Combine("a", "active", "1", "dq.xml")));

                // Once every receiver is completed, stowing moves it to the completed drawer.
                foreach (var receiver in new[] { "AVS[#AK1]", "LAA[#UVG1]" })
                    a.Services.StoreService.SetCompleted(caseId, ReceiverId.Parse(receiver)).Timeout(Patience).Wait();
                // Stow returns the cases it moved, here only the one case.
                var stowed = a.Store.Stow().Timeout(Patience).Wait();

                Assert.Equal(caseId.Guid, stowed.Single().Id.Guid);
                Assert.Equal(DrawerKind.Completed, stowed.Single().Id.DrawerId.Kind);
                Assert.True(File.Exists(folder.Combine("a", "completed", "1", "dq.xml")));
                // Moving the only active case also removes the active drawer folder.
                Assert.False(Directory.Exists(folder.Combine("a", "active")));

                // Loaded from disk and merged into the other cabinet, as the merge command does.
                b.Store.Merge(FileStore.Load(new StoreNodeLocation(folder.Combine("a")), CaseSettings.Elm4Debug), false).Timeout(Patience).Wait();

                // The merged case keeps its Guid, its number 1 and its Completed state in cabinet
                // b.
                Assert.Equal(caseId.Guid, b.Store.CurrentCaseFrame().Timeout(Patience).Wait().Single().Id.Guid);
                Assert.Equal("Completed", (string)JObject.Parse(File.ReadAllText(folder.Combine("b", "completed", "1", "cm.json")))["CaseState"]);
                Assert.True(File.Exists(folder.Combine("b", "completed", "1", "dq.xml")));

                // Merging the same case again updates it in place, and the source may go.
                var merged = b.Store.Merge(FileStore.Load(new StoreNodeLocation(folder.Combine("a")), CaseSettings.Elm4Debug), true).Timeout(Patience).Wait();

                Assert.Equal(caseId.Guid, merged.Single().Id.Guid);
                // A second merge of the same case leaves a single folder 1 in b's completed
                // drawer, not a second case.
                Assert.Equal(new[] { "1" }, Directory.GetDirectories(folder.Combine("b", "completed")).Select(Path.GetFileName));
                // With true as the second argument, the source cabinet folder is deleted after the
                // merge.
                Assert.False(Directory.Exists(folder.Combine("a")));
            }
        }

        [Fact]
        public void StoredRequestOfACaseIsLoadedBackForTheCase()
        {
            using (var folder = new TempFolder())
            using (var repositories = new SwissdecServicesRepositories())
            using (var a = new Cabinet(repositories, folder.Combine("a")))
            {
                var caseId = a.Store.CreateCase(CaseSettings.Elm4Debug, TestData.DeclarationPath, null, new string[0], null).ToArray().Timeout(Patience).Wait().Single().Id;

                // What the case (and so its receivers, status and run) is built from.
                var bundles = Bundles.Load(a.Services.StoreService, caseId).FirstOrDefaultAsync().Timeout(Patience).Wait();

                Assert.NotNull(bundles);
                var bundle = Assert.Single(bundles);
                Assert.Equal(caseId, bundle.CaseId);
                Assert.Equal(RequestKind.Send, bundle.RequestKind);
                // All three persons of the test declaration are loaded back into the initial
                // request's Staff.
                Assert.Equal(3, bundle.InitialRequest.Staff.Count());
            }
        }

        /// <summary>
        /// The services and the store of one cabinet folder, released in the order ElmCabinet does.
        /// </summary>
        private sealed class Cabinet : IDisposable
        {
            /// <summary>
            /// Each Cabinet has its own repository, so the two cabinets of one test never share a
            /// store.
            /// </summary>
            private readonly StoreRepository repository = new StoreRepository();

            public Cabinet(ISwissdecServicesRepositories repositories, string path)
            {
                Services = new ElmCabinetId(new StoreNodeLocation(path), CaseSettings.Elm4Debug).CreateServices(repositories);
                Store = repository.Get(Services);
            }

            public IElmServices Services { get; }

            public Quanotra.Swissdec.Model.Store Store { get; }

            public void Dispose()
            {
                // The store is released before the services it came from are disposed.
                repository.Release(Store);
                Services.Dispose();
            }
        }
    }
}

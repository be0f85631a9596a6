/*
 * Tests how the file store names drawers, case folders and documents, and how those names are
 * parsed back. The first test creates a store in a temporary folder with ELM 4 debug settings. It
 * adds GetStatus documents to an active case made from the test declaration, then reloads the
 * store and recovers the bundles from the file names. It also checks the time-stamped names of
 * scheme revision 1. The second test maps drawer kinds and case folder names to and from each
 * scheme revision.
 */
using System;
using System.IO;
using System.Linq;
using Quanotra;
using Quanotra.Swissdec;
using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Storage;
using Quanotra.Swissdec.Storage.Files;
using Xunit;

namespace Transmitter.Tests
{
    /// <summary>
    /// The names that the file store of 005 gives to drawers, cases and documents, and reads back.
    /// </summary>
    public class FileStoreTests
    {
        private static readonly CaseSettings Settings = CaseSettings.Elm4Debug;

        [Fact]
        public void DocumentNamesAreIndexedOrTimeStampedAndReadBack()
        {
            using (var folder = new TempFolder())
            {
                var store = FileStore.Create(new StoreNodeLocation(folder.Combine("cab")), Settings);
                // The store bundle of the new active case is only a route to its Case, which the
                // later calls extend.
                var storeCase = store.CreateActiveCase(Settings, SendRequest.Extract(TestData.DeclarationPath)).StoreBundle.Case;

                // Each AddDocument returns a result whose Case is reassigned and used for the next
                // call. Two requests without an index get 1 and 2; the response names index 2, so
                // it joins the second request.
                storeCase = storeCase.AddDocument(RequestKind.GetStatus, MessageKind.Request, DocumentKind.Xml).Case;
                storeCase = storeCase.AddDocument(RequestKind.GetStatus, MessageKind.Request, DocumentKind.Xml).Case;
                storeCase = storeCase.AddDocument(RequestKind.GetStatus, MessageKind.Response, DocumentKind.Xml, requestIndex: 2).Case;

                var caseFolder = storeCase.Id.Location.FullName;
                // GetStatus documents are named s, then the index, then q for a request or r for a
                // response.
                Assert.True(File.Exists(Path.Combine(caseFolder, "s1q.xml")));
                Assert.True(File.Exists(Path.Combine(caseFolder, "s2q.xml")));
                Assert.True(File.Exists(Path.Combine(caseFolder, "s2r.xml")));

                // Loaded again from disk, the names give the bundles back.
                var loaded = FileStore.Load(new StoreNodeLocation(folder.Combine("cab")), Settings).Cases().Single();
                // The indices come back only from the file names; OrderBy makes the check
                // independent of enumeration order.
                Assert.Equal(new int?[] { 1, 2 }, loaded.GetBundleIds(RequestKind.GetStatus).Select(id => id.Index).OrderBy(i => i));
                Assert.NotNull(loaded.GetBundle(RequestKind.GetStatus, requestIndex: 2).Response);
                // Bundle 1 has a request file but no s1r.xml, so its Response is null.
                Assert.Null(loaded.GetBundle(RequestKind.GetStatus, requestIndex: 1).Response);

                // The first revision of the names is time-stamped; both revisions are read.
                var rev1 = DocumentScheme.GetScheme(1);
                var template = DocumentNameInfo.CreateBuildTemplate(RequestKind.GetStatus, MessageKind.Request, DocumentKind.Soap, null, null);
                // Ticks are taken before naming; the upper bound allows 10 ticks past the moment
                // of the check.
                var before = DateTime.UtcNow.Ticks;
                var stamped = rev1.NextName(new StoreNodeLocation(folder.Combine("old")), template);

                Assert.InRange(stamped.DocumentTicks.Value, before, DateTime.UtcNow.Ticks + 10);
                // The revision 1 pattern, traced: ticks 638000000000000000 give
                // upload_status_request_638000000000000000.soap.xml.
                Assert.Equal("upload_status_request_" + stamped.DocumentTicks + ".soap.xml", stamped.DocumentName.ToString());
                // BestMatchFor picks the scheme from the name alone; Parse then recovers the
                // revision, ticks and request kind.
                var parsed = DocumentScheme.BestMatchFor(stamped.DocumentName.ToString()).Parse(stamped.DocumentName.ToString());
                Assert.Equal(1, parsed.Scheme.Revision);
                Assert.Equal(stamped.DocumentTicks, parsed.DocumentTicks);
                Assert.Equal(RequestKind.GetStatus, parsed.RequestKind);
                Assert.Equal(2, DocumentScheme.BestMatchFor("s2r.xml").Parse("s2r.xml").RequestIndex);
                // A name that fits no scheme gives null rather than throwing.
                Assert.Null(DocumentScheme.BestMatchFor("notes.txt"));
            }
        }

        [Fact]
        public void DrawerAndCaseFolderNamesFollowTheirSchemeRevision()
        {
            Assert.Equal(new[] { "active", "completed", "canceled", "error", "fault" },
                new[] { DrawerKind.Active, DrawerKind.Completed, DrawerKind.Canceled, DrawerKind.Error, DrawerKind.Fault }.Select(DrawerScheme.Default.GetName));
            // Revisions name the same kinds differently, and the default scheme differs from
            // revision 2.
            Assert.Equal("valid", DrawerScheme.GetScheme(2).GetName(DrawerKind.Active));
            Assert.Equal("fail", DrawerScheme.GetScheme(2).GetName(DrawerKind.Fault));
            Assert.Equal("corrupted", DrawerScheme.GetScheme(1).GetName(DrawerKind.Error));

            // Folder names of older stores are recognised, whatever their case.
            var match = DrawerScheme.BestMatchFor("Corrupt");
            Assert.Equal(2, match.Scheme.Revision);
            Assert.Equal(DrawerKind.Error, match.Type);
            Assert.Equal(DrawerKind.Fault, DrawerScheme.BestMatchFor("failures").Type);
            Assert.Null(DrawerScheme.BestMatchFor("archive"));

            Assert.Same(CaseScheme.Indexed.Instance, CaseScheme.Default);
            // A purely numeric folder name is an indexed case and a D-format Guid is a GuidD case;
            // "12a" fits neither and gives null.
            Assert.Same(CaseScheme.Indexed.Instance, CaseScheme.BestMatchFor("12"));
            Assert.Same(CaseScheme.GuidD.Instance, CaseScheme.BestMatchFor(Guid.NewGuid().ToString("D")));
            Assert.Null(CaseScheme.BestMatchFor("12a"));
        }
    }
}

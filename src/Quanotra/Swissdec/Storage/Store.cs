/*
 * Provides Nil, a shared placeholder store that holds nothing and does nothing. Its queries return
 * zero, null or empty sequences. Each operation that would change a store returns either the same
 * instance, unchanged, or null where the result is a drawer, a case or merge info.
 */
using System.Collections.Generic;
using System.Threading;
using System.Linq;

namespace Quanotra.Swissdec.Storage
{
    public static class Store
    {
        /// <summary>
        /// One instance is shared by all callers, and NilStore has no fields, so nothing done
        /// through one caller affects another.
        /// </summary>
        public static IStore Nil = new NilStore ();

        private class NilStore : IStore
        {
            /// <summary>
            /// Stays at 0, since IncrementVersion leaves the instance unchanged.
            /// </summary>
            public int Generation
            {
                get
                {
                    return 0;
                }
            }

            /// <summary>
            /// Id is null, so anything that dereferences a store's Id fails on the nil store.
            /// </summary>
            public StoreId Id
            {
                get
                {
                    return null;
                }
            }

            public IDrawerScheme PreferredDrawerScheme
            {
                get
                {
                    return null;
                }
            }

            public IEnumerable<IDrawer> Drawers
            {
                get
                {
                    return Enumerable.Empty<IDrawer> ();
                }
            }

            public IEnumerable<DrawerId> DrawerIds
            {
                get
                {
                    return Enumerable.Empty<DrawerId> ();
                }
            }

            public IEnumerable<DrawerKind> DrawerKinds
            {
                get
                {
                    return Enumerable.Empty<DrawerKind> ();
                }
            }

            /// <summary>
            /// Returns itself, so walking from the store to its store stays on the nil store.
            /// </summary>
            public IStore Store
            {
                get
                {
                    return this;
                }
            }

            /// <summary>
            /// Lookups, drawer creation and drawer moves return null rather than a placeholder
            /// drawer.
            /// </summary>
            public DrawerId GetDrawerId(DrawerKind drawerKind)
            {
                return null;
            }

            public IDrawer GetDrawer(DrawerId id)
            {
                return null;
            }

            public IDrawer GetDrawer(DrawerKind drawerKind)
            {
                return null;
            }

            public IDrawer AddDrawer(DrawerKind drawerKind, IDrawerScheme scheme = null)
            {
                return null;
            }

            public IDrawer MoveDrawer(DrawerKind sourceDrawerKind, DrawerKind destinationDrawerKind)
            {
                return null;
            }

            /// <summary>
            /// MoveCase returns null, while MoveCases returns the store itself.
            /// </summary>
            public IStoreCase MoveCase(IStoreCase storeCase, DrawerKind destinationDrawerKind)
            {
                return null;
            }

            public IStore MoveCases(IEnumerable<IStoreCase> storeCases, DrawerKind destinationDrawerKind)
            {
                return this;
            }

            public IStore DeleteCase(IStoreCase storeCase)
            {
                return this;
            }

            /// <summary>
            /// Ignores all arguments, including cancellationToken, and returns null rather than an
            /// empty StoreMergeInfo.
            /// </summary>
            public StoreMergeInfo Merge(IStore other, bool deleteSourceFolder, IEnumerable<CaseId> except, CancellationToken cancellationToken)
            {
                return null;
            }
            
            /// <summary>
            /// The out parameter must be assigned, so it receives an empty sequence, meaning no
            /// cases were moved.
            /// </summary>
            public IStore Stow(out IEnumerable<CaseMoveInfo> caseMoves)
            {
                caseMoves = Enumerable.Empty<CaseMoveInfo>();
                return this;
            }

            /// <summary>
            /// Deleting, cleaning, versioning and every scheme change return this same instance
            /// with nothing altered.
            /// </summary>
            public IStore Delete()
            {
                return this;
            }

            public IStore Clean()
            {
                return this;
            }

            public IStore IncrementVersion()
            {
                return this;
            }

            public IStore ChangeSchemes(IDrawerScheme drawerScheme = null, ICaseScheme caseScheme = null, ICaseManifestScheme manifestScheme = null, IDocumentScheme documentScheme = null)
            {
                return this;
            }

            public IStore ChangeDrawerScheme(IDrawerScheme drawerScheme = null)
            {
                return this;
            }

            public IStore ChangeCaseScheme(ICaseScheme caseScheme = null)
            {
                return this;
            }

            public IStore ChangeCaseManifestScheme(ICaseManifestScheme manifestScheme = null)
            {
                return this;
            }

            public IStore ChangeDocumentScheme(IDocumentScheme documentScheme = null)
            {
                return this;
            }

            /// <summary>
            /// Enumeration yields no drawers, matching Drawers.
            /// </summary>
            public IEnumerator<IDrawer> GetEnumerator()
            {
                return Enumerable.Empty<IDrawer> ().GetEnumerator ();
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return this.GetEnumerator();
            }

            /// <summary>
            /// Fixed text, so logs show the nil store distinctly.
            /// </summary>
            public override string ToString()
            {
                return "<nil>";
            }
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using Alririo.ComponentModel;

namespace Quanotra.Swissdec.Storage
{
    /// <summary>
    /// Drawer naming rules for one revision; names are resolved through RTag using the revision
    /// number.
    /// </summary>
    public abstract class DrawerScheme : IDrawerScheme, INamingScheme
    {
        #region Static Properties

        /// <summary>
        /// Retourne le schéma actuel, le plus récent.
        /// </summary>
        /// <value>Schéma actuel.</value>
        public static IDrawerScheme Default
        {
            get
            {
                // Schemes lists the newest revision first, so Default is Rev3.
                return Schemes.First ();
            }
        }

        #endregion
        
        #region Static Methods

        /// <summary>
        /// Retourne tous les schémas disponibles.
        /// </summary>
        /// <value>Schemas.</value>
        static IEnumerable<IDrawerScheme> Schemes
        {
            get
            {
                // Order matters: newest first, which both Default and BestMatchFor rely on.
                yield return Rev3.Instance;
                yield return Rev2.Instance;
                yield return Rev1.Instance;
            }
        }

        /// <summary>
        /// Permet d'accéder au schéma correspondant à la version indiquée.
        /// </summary>
        /// <param name="revision">La version correspondant au schéma demandé, null si le schéma actuel est désiré.</param>
        /// <returns>Le schéma demandé</returns>
        public static IDrawerScheme GetScheme(int? revision = null)
        {
            if (revision.HasValue)
            {
                // Single throws when no scheme has the requested revision, so only 1, 2 and 3 are
                // accepted.
                return Schemes.Where (s => s.Revision == revision.Value).Single ();
            }
            else
            {
                return DrawerScheme.Default;
            }
        }

        /// <summary>
        /// Tries the schemes from newest to oldest and returns the first that recognises the name,
        /// or null if none does.
        /// </summary>
        public static DrawerMatch BestMatchFor(string drawerName)
        {
            return Schemes
                .Select (scheme => new { scheme, type = scheme.Parse (drawerName) })
                .Where (a => a.type.HasValue)
                .Select (a => new DrawerMatch (a.scheme, a.type.Value))
                .FirstOrDefault ();
        }

        #endregion
        
        #region Methods

        /// <summary>
        /// Indique si le nom de meuble correspond à ce schéma.
        /// </summary>
        /// <param name="drawerName">Le nom du meuble à tester.</param>
        /// <returns>
        /// <c>true</c> si le nom correspond; sinon, <c>false</c>.
        /// </returns>
        public bool Matches(string drawerName)
        {
            return this.Parse (drawerName).HasValue;
        }

        #endregion
        
        #region Public Methods

        /// <summary>
        /// Obtient le nom correspondant à un type de meuble.
        /// </summary>
        /// <param name="drawerKind">Le type du meuble.</param>
        /// <returns>Le nom correspondant à ce type.</returns>
        public string GetName(DrawerKind drawerKind)
        {
            return RTag.Name (drawerKind, this.Revision).LocalName;
        }

        /// <summary>
        /// Interprète un nom de meuble et retourne le type généralisé correspondant.
        /// La casse n'est pas importante.
        /// </summary>
        /// <param name="drawerName">Le nom du meuble.</param>
        /// <returns>Le type du meuble, ou <c>null</c> si le nom n'est pas reconnu.</returns>
        public DrawerKind? Parse(string drawerName)
        {
            // The name is lowered with invariant casing before lookup, which makes matching
            // case-insensitive; a null name throws.
            var tag = RTag.TagOrDefault<DrawerKind> (new RTagName (this.Revision, drawerName.ToLowerInvariant (), null));
            if (tag.IsNull)
            {
                return null;
            }
            else
            {
                return tag.Value;
            }
        }

        /// <summary>
        /// By default the store folder is the direct parent of the drawer folder.
        /// </summary>
        public virtual IStoreNodeLocation GetStoreLocation(DrawerKind type, IStoreNodeLocation drawerLocation)
        {
            return drawerLocation.Parent;
        }
        #endregion

        #region Object overrides
        
        public override string ToString()
        {
            return this.GetType ().Name;
        }

        #endregion
        
        #region Abstract Properties

        public abstract int Revision
        {
            get;
        }

        #endregion

        public class Rev1 : DrawerScheme
        {
            public static Rev1 Instance
            {
                get
                {
                    return Rev1.instance;
                }
            }

            public override int Revision
            {
                get
                {
                    return 1;
                }
            }
            
            public override IStoreNodeLocation GetStoreLocation(DrawerKind type, IStoreNodeLocation drawerLocation)
            {
                // In revision 1 a kind with an empty or null name has no folder of its own, so the
                // drawer location is the store location itself.
                if ( string.IsNullOrEmpty (this.GetName (type)) )
                {
                    return drawerLocation;
                }
                else
                {
                    return drawerLocation.Parent;
                }
            }

            private static readonly Rev1 instance = new Rev1 ();
        }

        public class Rev2 : DrawerScheme
        {
            public static Rev2 Instance
            {
                get
                {
                    return Rev2.instance;
                }
            }

            public override int Revision
            {
                get
                {
                    return 2;
                }
            }

            private static readonly Rev2 instance = new Rev2 ();
        }

        public class Rev3 : DrawerScheme
        {
            public static Rev3 Instance
            {
                get
                {
                    return Rev3.instance;
                }
            }

            public override int Revision
            {
                get
                {
                    return 3;
                }
            }

            private static readonly Rev3 instance = new Rev3 ();
        }
    }
}

/*
 * Pairs a drawer scheme with the drawer kind it recognized, and asks that scheme for the kind's
 * name each time Name is read.
 */
namespace Quanotra.Swissdec.Storage
{
    public class DrawerMatch
    {
        public DrawerMatch(IDrawerScheme scheme, DrawerKind type)
        {
            this.Scheme = scheme;
            this.Type = type;
        }

        /// <summary>
        /// Name dereferences this value, so a null scheme makes Name throw.
        /// </summary>
        public IDrawerScheme Scheme
        {
            get;
            private set;
        }
        
        public DrawerKind Type
        {
            get;
            private set;
        }

        /// <summary>
        /// Retourne le nom natif du meuble, sans préfixe.
        /// </summary>
        /// <returns>Nom natif.</returns>
        public string Name
        {
            get
            {
                return this.Scheme.GetName (this.Type);
            }
        }
    }
}

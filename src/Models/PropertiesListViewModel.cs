/*
 * List page model: one page of Propiedades from PagedList, dropdown data reused from
 * AddPropertyViewModel, a layout flag and the sort choice.
 */
namespace Ralsano.Models
{
    using PagedList;

    public class PropertiesListViewModel
    {
        public AddPropertyViewModel Combos { get; set; }

        public bool Layout_List_IsActive { get; set; }

        public IPagedList<Propiedades> ListaDePropiedades { get; set; }

        public string Sort_Option { get; set; }
    }
}

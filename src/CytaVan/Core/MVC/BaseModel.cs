/*
 * Empty base type that ties the MVC generics to DomainObject subclasses.
 */
using CytaVan.Domain;

namespace CytaVan.Core.MVC {
    public class BaseModel : DomainObject
    {
    }
}

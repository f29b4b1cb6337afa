/*
 * Observable base object that receives a fresh GUID string as its Id on construction; the Id can
 * be reassigned afterwards.
 */
using System;
using CytaVan.Domain.Observer;

namespace CytaVan.Domain {
    public class DomainObject : Observable {

        public DomainObject () {
            _id = Guid.NewGuid().ToString();
        }
        private string _id;
        public string Id {
            get { return _id; }
            set { _id = value; }
        }
    }
}

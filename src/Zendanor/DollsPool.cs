/*
 * Keeps a short list, at most five, of dolls the player has not bought yet. ReFillPool rebuilds it
 * from a candidate list, GetNextDoll reads the front entry, and RemoveDoll drops an entry by doll
 * id.
 */
using System.Collections.Generic;
using System;
using System.Linq;

using Zendanor.Data;

namespace Zendanor
{
    public class DollsPool
    {
        List<Doll> _dolls;

        public DollsPool()
        {
            _dolls = new List<Doll>();
        }

        public List<Doll> Dolls
        {
            get { return _dolls; }
        }

        public void RemoveDoll(int idDoll)
        {
            int index = _dolls.FindIndex(delegate (Doll d)
            {
                return d.id == idDoll;
            });
            if (index >= 0)
                _dolls.RemoveAt(index);
        }

        public Doll GetDoll(int index)
        {
            // Only the empty case is guarded, so the index must already be within 0 to GetCount()
            // - 1.
            if (_dolls.Count > 0)
                return _dolls[index];

            return null;
        }

        public Doll GetNextDoll()
        {
            if (_dolls.Count > 0)
                return _dolls[0];

            return null;
        }

        public void ReFillPool(List<Doll> dolls)
        {
            // The old contents are discarded first, so the pool holds only what this call selects.
            _dolls.Clear();
            foreach (Doll doll in dolls)
            {
                // Dolls whose id is in the player's purchased list are skipped, and the candidates
                // keep their input order.
                if (!PlayerDataController.Instance.playerDataModel.GetPurchasedDollsId().Contains(doll.id))
                {
                    _dolls.Add(doll);
                    // Stops at five: with eight unowned candidates, only the first five are kept.
                    if (_dolls.Count >= 5)
                        break;
                }
            }
        }

        public int GetCount()
        {
            return _dolls.Count;
        }
    }
}

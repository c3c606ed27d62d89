using System.Collections.Generic;
using Game.Chaser;

namespace Chaser
{
    /// <summary>
    /// Finds the enemies' way to the player over the cells and their neighbors. Entering a slide
    /// lands on its destination. Unreachable cells (locks, cannons) stay so across initialize.
    /// </summary>
    public class ChaserPathFinder
    {
        HashSet<ChaserCellData> _cells = new HashSet<ChaserCellData>();
        HashSet<ChaserCellData> _unreachableCells = new HashSet<ChaserCellData>();
        Dictionary<ChaserCellData, ChaserCellData> _slideDestinations = new Dictionary<ChaserCellData, ChaserCellData>();

        public void AddUnreachableCells(ChaserCellData _cell, bool _isRemovable)
        {
            _unreachableCells.Add(_cell);
        }

        public void RemoveUnreachableCells(ChaserCellData _cell)
        {
            _unreachableCells.Remove(_cell);
        }

        /// <summary>
        /// Cells left out of _cellArray (collapsed traps) are never stepped on.
        /// </summary>
        public void initialize(ChaserCellData[] _cellArray, Dictionary<ChaserCellData, List<ObsSlide>> _destinationSlides)
        {
            _cells = new HashSet<ChaserCellData>(_cellArray);
            _slideDestinations.Clear();
            foreach (KeyValuePair<ChaserCellData, List<ObsSlide>> kv in _destinationSlides)
            {
                foreach (ObsSlide _slide in kv.Value)
                {
                    _slideDestinations[_slide.livingCellData] = kv.Key;
                }
            }
        }

        /// <summary>
        /// Breadth-first from _from. Returns the cells to step on, from the one reaching _to back to
        /// the first step, which is the last element. Empty when _to cannot be reached.
        /// </summary>
        public List<ChaserCellData> findPath(ChaserCellData _from, ChaserCellData _to)
        {
            Dictionary<ChaserCellData, ChaserCellData> _cameFrom = new Dictionary<ChaserCellData, ChaserCellData>();
            Dictionary<ChaserCellData, ChaserCellData> _stepTo = new Dictionary<ChaserCellData, ChaserCellData>();
            Queue<ChaserCellData> _queue = new Queue<ChaserCellData>();
            _cameFrom[_from] = null;
            _queue.Enqueue(_from);

            while (_queue.Count > 0 && !_cameFrom.ContainsKey(_to))
            {
                ChaserCellData _c = _queue.Dequeue();
                foreach (ChaserCellData _n in _c.neighbors)
                {
                    if (_n == null || !_cells.Contains(_n) || _unreachableCells.Contains(_n))
                    {
                        continue;
                    }
                    ChaserCellData _land;
                    if (!_slideDestinations.TryGetValue(_n, out _land))
                    {
                        _land = _n;
                    }
                    if (!_cameFrom.ContainsKey(_land))
                    {
                        _cameFrom[_land] = _c;
                        _stepTo[_land] = _n;
                        _queue.Enqueue(_land);
                    }
                }
            }

            List<ChaserCellData> _path = new List<ChaserCellData>();
            for (ChaserCellData _c = _to; _c != _from && _cameFrom.ContainsKey(_c); _c = _cameFrom[_c])
            {
                _path.Add(_stepTo[_c]);
            }
            return _path;
        }
    }
}

/*
 * Implements a binary max-heap in a list whose index 0 holds an unused default value, so the
 * children of index i are 2i and 2i+1 and its parent is i/2. Push appends the item and moves it up
 * past smaller parents. Pop takes the root, moves the last element to the root and moves it down
 * toward its greater child. The ordering comes only from T's CompareTo.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace ProD
{
    public class Heap< T > where T : IComparable< T > {
        private IList< T > _elements;

        public Heap() {
            _elements = new List< T >();
            // This is the dummy element at index 0.
            _elements.Add( default( T ) );

        }

        public bool Contains( T element ) {
            // This is a linear scan of the backing list, not a heap search.
            return _elements.Contains( element );
        }

        public void Clear() {
            // Removal stops at index 1, so the dummy slot stays in place and indexing stays
            // 1-based.
            for( int i = _elements.Count - 1; i >= 1; --i ) {
                _elements.RemoveAt( i );
            }
        }

        public void Push( T item ) {
            _elements.Add( item );
            var itemIndex = _elements.Count - 1;

            while( itemIndex > 1 ) {
                var parentIndex = ( int )Mathf.Floor( itemIndex / 2 );

                // Because the test is >=, an item equal to its parent also moves up; after pushing
                // 5, 3 and then another 5, the new 5 at index 3 meets its parent 5 at index 1 and
                // becomes the root.
                if( _elements[ itemIndex ].CompareTo( _elements[ parentIndex ] ) >= 0 ) {
                    Swap( itemIndex, parentIndex );
                    itemIndex = parentIndex;
                }
                else {
                    break;
                }
            }
        }

        public T Pop() {
            // A count of 1 means only the dummy slot remains, so the heap is empty.
            if( _elements.Count == 1 ) {
                throw new IndexOutOfRangeException( "there are no more elements in the heap." );
            }

            var result = _elements[ 1 ];
            // When the root is the only element, this copies it onto itself, and RemoveAt leaves
            // just the dummy; the loop then finds no child and stops.
            _elements[ 1 ] = _elements[ _elements.Count - 1 ];
            _elements.RemoveAt( _elements.Count - 1 );

            var parentId = 1;
            while( true ) {
                var leftChildId = parentId * 2;
                var rightChildId = parentId * 2 + 1;

                if( rightChildId < _elements.Count ) {
                    // When the two children compare equal, the right child is chosen.
                    var greaterChildId = _elements[ leftChildId ].CompareTo( _elements[ rightChildId ] ) > 0 ? leftChildId : rightChildId;
                    if( _elements[ parentId ].CompareTo( _elements[ greaterChildId ] ) < 0 ) {
                        Swap( parentId, greaterChildId );
                        parentId = greaterChildId;
                    }
                    else {
                        break;
                    }
                }
                else if( leftChildId < _elements.Count ) {
                    if( _elements[ parentId ].CompareTo( _elements[ leftChildId ] ) < 0 ) {
                        Swap( parentId, leftChildId );
                        parentId = leftChildId;
                    }
                    else {
                        break;
                    }
                }
                else {
                    break;
                }
            }

            return result;
        }

        private void Swap( int i1, int i2 ) {
            var t = _elements[ i1 ];
            _elements[ i1 ] = _elements[ i2 ];
            _elements[ i2 ] = t;
        }
    }

}

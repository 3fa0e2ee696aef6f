/*
 * Last-in-first-out stack layered on Vector, whose last element is the top.
 */
using System;

public class JStack<T> : Vector<T> {

    public T push(T item) {
        addElement(item);
        return item;
    }
    public T pop() {
        T top;
        int len = size();

        top = peek();
        removeElementAt(len - 1);

        return top;
    }

    public T peek() {
        int len = size();

        // Because pop reads through peek first, popping an empty stack also throws before anything
        // is removed.
        if (len == 0)
            throw new System.Exception("스택이 비었습니다");

        return elementAt(len - 1);
    }

    public bool empty() {
        return size() == 0;
    }
}

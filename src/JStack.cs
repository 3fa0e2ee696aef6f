using System;

public class JStack<T> : Vector<T> {

    public T push(T item) {
        addElement(item);
        return item;
    }
    public T pop() {
        T obj;
        int len = size();

        obj = peek();
        removeElementAt(len - 1);

        return obj;
    }

    public T peek() {
        int len = size();

        if (len == 0)
            throw new System.Exception("스택이 비었습니다");

        return elementAt(len - 1);
    }

    public bool empty() {
        return size() == 0;
    }
}

/*
 * Simulates a grid of triangular logic cells. Mindmap holds a two-dimensional array of Triangle
 * objects whose outer ring acts as a fixed buffer. Each resolveTriangles call first records every
 * cell's active flag. Each inner cell then gets the recorded states of its three neighbours from
 * NeighborCalculator, runs its Triangle's gate logic and keeps one result as its new active flag.
 * Triangle stores a gate type, a rotation that shifts which of its three node slots are inputs,
 * and a running value that only the read type adds to. The constructor fills every cell with type
 * -1 triangles, so gates must be placed with setTriangleAt before resolving.
 */
using System;

namespace Mindscaper{
    public static class NeighborCalculator{
        /// <summary>
        /// Returns rows of {x, y} in a fixed slot order: slot 0 is the left cell, slot 1 the right
        /// cell and slot 2 the cell above or below. When x and y share parity the third neighbour
        /// is at y-1, otherwise at y+1, so (1,1) gets (1,0) and (2,1) gets (2,2). Callers must keep
        /// x and y at least one cell from every grid edge for all three returned cells to be in
        /// range.
        /// </summary>
        public static int[,] GetNeighbors(int x, int y){
            int[,] n = new int[3,2];
            n[0,0] = x-1;
            n[0,1] = y;
            n[1,0] = x+1;
            n[1,1] = y;
            n[2,0] = x;
            if(x%2 == y%2){
                n[2,1] = y-1;
            }
            else{
                n[2,1] = y+1;
            }
            return n;
        }
    }
    
    /// <summary>
    /// Only cells with both indices from 1 to size-2 are ever run through logic or checked; border
    /// cells serve only as neighbour inputs.
    /// </summary>
    public class Mindmap{
        /// <summary>
        /// Indexed [x, y]; setTriangleAt places each triangle by its own getX and getY, so those
        /// coordinates decide the slot it lands in.
        /// </summary>
        Triangle [,] triangles;
        int xsize;
        int ysize;
        /// <summary>
        /// Starts at 0 by default and rises by one per resolveTriangles call.
        /// </summary>
        int cycles;


        /// <summary>
        /// Fills the whole grid with type -1, rotation 0 triangles: border rows and columns get
        /// bufferActive and inner cells get defaultActive. Both border loops write the corners,
        /// with the same values. With xsize or ysize below 3 there are no inner cells, so
        /// resolveTriangles only counts cycles.
        /// </summary>
        public Mindmap(int xsize,int ysize, bool bufferActive, bool defaultActive){
            this.triangles = new Triangle[xsize,ysize];
            this.xsize = xsize;
            this.ysize = ysize;
            //Create buffers at the start/end of axes
            for(int i = 0; i < ysize;i++){
                triangles[0,i] = new Triangle(-1, 0, 0, i, bufferActive);
                triangles[xsize-1,i] = new Triangle(-1, 0, xsize-1, i, bufferActive);
            }
            for(int i = 0; i < xsize;i++){
                triangles[i,0] = new Triangle(-1, 0, i, 0, bufferActive);
                triangles[i,ysize-1] = new Triangle(-1, 0, i, ysize-1, bufferActive);
            }
            //Add the rest of the triangles
            for(int i = 1; i < xsize-1; i ++){
                for(int j = 1; j < ysize-1; j++){
                    triangles[i,j] = new Triangle(-1, 0, i, j, defaultActive);
                }
            }
        }

        /// <summary>
        /// Replaces the cell at the triangle's stored coordinates, discarding the triangle that was
        /// there; coordinates outside the grid throw IndexOutOfRangeException.
        /// </summary>
        public void setTriangleAt(Triangle triangle){
            triangles[triangle.getX(), triangle.getY()] = triangle;
        }

        //Resolve logic of all triangles based on currently active positions
        public void resolveTriangles(){
            int[,] nNodes;
            // Reused for every cell: all three entries are refilled before each runLogic call,
            // which writes its outputs into this same array, so one cell's outputs never reach the
            // next cell.
            bool [] dNodesIn = new bool[3];
            // Replaced by runLogic's return value, which is the array passed to it, so it ends up
            // pointing at dNodesIn.
            bool [] dNodesOut = new bool[3];
            // Shallow clone, so updated holds the same Triangle objects; neighbours are read from
            // states, as they were before this pass, whatever the scan order.
            Triangle [,] updated = (Triangle[,])triangles.Clone();
            bool [,] states = new bool[this.xsize,this.ysize];
            for(int i = 0; i < this.xsize; i++){
                for(int j = 0; j < this.ysize; j++){
                    states[i,j] = triangles[i,j].getActive();
                }
            }
            // Border cells are skipped, so their active state stays the same through every pass.
            for(int i = 1; i < this.xsize-1; i++){
                for(int j = 1; j < this.ysize-1; j++){
                    updated[i,j] = triangles[i,j];
                    // The neighbour order fixes the input slots: slot 0 is x-1, slot 1 is x+1 and
                    // slot 2 is the vertical neighbour. The triangle's rotation decides which of
                    // these it treats as inputs.
                    nNodes = NeighborCalculator.GetNeighbors(i,j);
                    for(int k = 0; k < 3; k++){
                        dNodesIn[k] = states[nNodes[k,0], nNodes[k,1]];
                    }
                    //Update triangle state based on processed logic and input
                    dNodesOut = triangles[i,j].runLogic(dNodesIn);
                    // Each iteration overwrites the one before, so the flag that remains is
                    // dNodesOut[(2 + rotation) % 3]: slot 2 for rotation 0, slot 0 for rotation 1.
                    // For a two-input gate this is its output slot, because the constructor marks
                    // slot (2 + rotation) % 3 as outward. A type -1 or read cell gets its inputs
                    // back unchanged, so with rotation 0 it copies its vertical neighbour's
                    // previous state.
                    for(int k = 0; k < 3; k++){
                        updated[i,j].setActive(dNodesOut[(k+updated[i,j].getRotation())%3]);
                    }
                }
            }
            // setActive has already changed the shared Triangle objects, so the new array holds
            // the same instances. An array reference taken before this call still shows the new
            // states but no longer receives later setTriangleAt placements.
            triangles = updated;
            cycles ++;
        }

        //Getters
        public bool getNodeStateAt(int x, int y){
            return triangles[x,y].getActive();
        }

        public Triangle getTriangleAt(int x, int y){
            return triangles[x,y];
        }

        /// <summary>
        /// Returns the live array, not a copy; resolveTriangles swaps in a new array, so a
        /// reference taken earlier stops matching the map.
        /// </summary>
        public Triangle[,] getTriangles(){
            return triangles;
        }

        public int getCycles(){
            return cycles;
        }

        //Assess if all nodes are configured, used for game completion detection
        public bool checkValid(){
            bool valid = true;
            for(int i = 1; i < this.xsize-1; i++){
                for(int j = 1; j < this.ysize-1; j++){
                    if(!triangles[i,j].checkValid()){
                        valid = false;
                        break;
                    }
                }
            }
            return valid;
        }

        /// <summary>
        /// Lists inner triangles with x in the outer loop, then a node map; border cells appear in
        /// neither. A 5 by 5 map gives 9 triangle lines and 3 rows of 3 digits.
        /// </summary>
        public override string ToString()
        {
            string toret = "Triangles:\n";
            for(int i = 1; i < this.xsize-1; i++){
                for(int j = 1; j < this.ysize-1; j++){
                    toret += triangles[i,j]+"\n";
                }
            }
            toret += "\nNode map:";
            // One line per row of inner cells, 1 for active and 0 for not.
            for(int j = 1; j < this.ysize-1; j++){
                toret += "\n";
                for(int i = 1; i < this.xsize-1; i++){
                    toret += getNodeStateAt(i,j) ? "1" : "0";
                }
            }

            return toret;
        }
    }
    /// <summary>
    /// Node slots 0, 1 and 2 line up with GetNeighbors' left, right and vertical cells. inwardNodes
    /// marks each slot as input (true) or output (false), and type decides how inputs become
    /// outputs.
    /// </summary>
    public class Triangle{
        /// <summary>
        /// Indexed by type 0 to 6, these give the expected counts of input and output slots, used
        /// only by checkValid; each pair sums to three.
        /// </summary>
        int[] nInputNodes = {2, 2, 2, 2, 0, 0, 3};
        int[] nOutputNodes = {1, 1, 1, 1, 3, 3, 0};

        const int sides = 3;
        /// <summary>
        /// -1 means no gate: no constructor case matches it, so all slots stay outward and runLogic
        /// hands its nodes back unchanged.
        /// </summary>
        int type = -1;
        /// <summary>
        /// Always applied modulo 3, so 3 acts like 0; it offsets which slots count as inputs.
        /// </summary>
        int rotation;
        /// <summary>
        /// Starts at 0 and only a read triangle adds to it, on every runLogic call, without ever
        /// resetting.
        /// </summary>
        int value;
        bool[] inwardNodes;
        int xtri;
        int ytri;
        bool active;

        /// <summary>
        /// Types 0 to 3 share one layout of two inputs and one output, types 4 and 5 make all slots
        /// outputs, and type 6 makes all slots inputs. Any other type leaves all three slots false,
        /// that is outward.
        /// </summary>
        public Triangle(int type, int rotation, int xtri, int ytri, bool active){
            this.type = type;
            this.rotation = rotation;
            inwardNodes = new bool[sides];
            this.active = active;
            this.xtri = xtri;
            this.ytri = ytri;
            switch(type){
                //AND Gate, one direction out, two directions in
                case 0:
                    for(int i = 0; i < sides; i++){
                        // Nodes 0 and 1 counted from the rotation are inputs and node 2 the output, so
                        // rotation 1 makes nodes 1 and 2 inputs and node 0 the output.
                        if(i <= 1){
                            inwardNodes[(i+rotation)%sides] = true;
                        }
                        else{
                            inwardNodes[(i+rotation)%sides] = false;
                        }
                    }
                    break;
                //OR Gate
                case 1:
                    for(int i = 0; i < sides; i++){
                        if(i <= 1){
                            inwardNodes[(i+rotation)%sides] = true;
                        }
                        else{
                            inwardNodes[(i+rotation)%sides] = false;
                        }
                    }
                    break;
                //XOR Gate
                case 2:
                    for(int i = 0; i < sides; i++){
                        if(i <= 1){
                            inwardNodes[(i+rotation)%sides] = true;
                        }
                        else{
                            inwardNodes[(i+rotation)%sides] = false;
                        }
                    }
                    break;
                //NOR Gate
                case 3:
                    for(int i = 0; i < sides; i++){
                        if(i <= 1){
                            inwardNodes[(i+rotation)%sides] = true;
                        }
                        else{
                            inwardNodes[(i+rotation)%sides] = false;
                        }
                    }
                    break;
                //Activator, three directions out, no directions in
                case 4:
                    for(int i = 0; i < sides; i++){
                        inwardNodes[(i+rotation)%sides] = false;
                    }
                    break;
                //Inhibitor, three directions out, no directions in
                case 5:
                    for(int i = 0; i < sides; i++){
                        inwardNodes[(i+rotation)%sides] = false;
                    }
                    break;
                //Read, no directions out, three directions in
                case 6:
                    for(int i = 0; i < sides; i++){
                        inwardNodes[(i+rotation)%sides] = true;
                    }
                    break;
            }
        }

        //Getters
        public int getValue(){
            return value;
        }

        public int getType(){
            return type;
        }

        public int getRotation(){
            return rotation;
        }

        public int getX(){
            return xtri;
        }

        public int getY(){
            return ytri;
        }

        public bool getActive(){
            return active;
        }

        //Setters
        public void setX(int xtri){
            this.xtri = xtri;
        }

        public void setY(int ytri){
            this.ytri = ytri;
        }

        public void setActive(bool active){
            this.active = active;
        }

        public void setOn(){
            active = true;
        }

        public void setOff(){
            active = false;
        }

        /// <summary>
        /// index is counted from the rotation, as in the constructor, so with rotation 1 index 0
        /// sets slot 1. Changing directions can make checkValid fail once the counts no longer
        /// match the type.
        /// </summary>
        public void setNodeDirection(bool inward, int index){
            inwardNodes[(index + rotation)%sides] = inward;
        }

        /// <summary>
        /// Mutates and returns the array passed in: input slots keep their incoming values and
        /// output slots are overwritten.
        /// </summary>
        public bool[] runLogic(bool[] nodes){
            //Sum of triangles with true nodes in a read
            int sum;
            
            sum = 0;
            // Stepping i over three slots with the rotation offset visits each slot once, so sum
            // is the number of input slots whose neighbour is active; rotation only changes the
            // visit order. Example: an AND with rotation 0 and inputs {true, false, any} gives sum
            // 1.
            for(int i = 0; i < inwardNodes.Length; i++){
                if(inwardNodes[(i+rotation)%sides] && nodes[(i+rotation)%sides]){
                    sum ++;
                }
            }

            // AND needs both inputs (sum 2), OR at least one, XOR exactly one and NOR none. The
            // result goes to every outward slot.
            switch(type){
                //AND Gate
                case 0:
                    for(int i = 0; i < inwardNodes.Length; i++){
                        if(!inwardNodes[(i+rotation)%sides]){
                            if(sum == 2){
                                nodes[(i+rotation)%sides] = true;
                            }
                            else{
                                nodes[(i+rotation)%sides] = false;
                            }
                        }
                    }
                    break;
                //OR Gate
                case 1:
                    for(int i = 0; i < inwardNodes.Length; i++){
                        if(!inwardNodes[(i+rotation)%sides]){
                            if(sum >= 1){
                                nodes[(i+rotation)%sides] = true;
                            }
                            else{
                                nodes[(i+rotation)%sides] = false;
                            }
                        }
                    }
                    break;
                //X(one)OR Gate
                case 2:
                    for(int i = 0; i < inwardNodes.Length; i++){
                        if(!inwardNodes[(i+rotation)%sides]){
                            if(sum == 1){
                                nodes[(i+rotation)%sides] = true;
                            }
                            else{
                                nodes[(i+rotation)%sides] = false;
                            }
                        }
                    }
                    break;
                //NOR Gate
                case 3:
                    for(int i = 0; i < inwardNodes.Length; i++){
                        if(!inwardNodes[(i+rotation)%sides]){
                            if(sum == 0){
                                nodes[(i+rotation)%sides] = true;
                            }
                            else{
                                nodes[(i+rotation)%sides] = false;
                            }
                        }
                    }
                    break;
                //Activator, three directions out, no directions in
                case 4:
                    for(int i = 0; i < inwardNodes.Length; i++){
                        nodes[(i+rotation)%sides] = true;
                    }
                    break;
                //Inhibitor, three directions out, no directions in
                case 5:
                    for(int i = 0; i < inwardNodes.Length; i++){
                        nodes[(i+rotation)%sides] = false;
                    }
                    break;
                //Read, no directions out, three directions in
                case 6:
                    // Recounts without the rotation offset, which gives the same count as above,
                    // then adds 1, 2 or 4 to value for one, two or three active inputs. Because
                    // value keeps accumulating, two passes with all three inputs active give 8.
                    sum = 0;
                    for(int i = 0; i < inwardNodes.Length; i++){
                        if(inwardNodes[i] && nodes[i]){
                            sum++;
                        }
                    }
                    switch(sum){
                        case 0:
                            break;
                        case 1:
                            value += 1;
                            break;
                        case 2:
                            value += 2;
                            break;
                        case 3:
                            value += 4;
                            break;
                    }
                    break;
            }
            return nodes;
        }

        //Does node structure reflect what it should
        public bool checkValid(){
            if(type == -1){
                return false;
            }
            int inCount = 0;
            int outCount = 0;
            for(int i = 0; i < sides; i++){
                if(inwardNodes[i]){
                    inCount ++;
                }
                else{
                    outCount ++;
                }
            }
            if(inCount != nInputNodes[this.type]){
                return false;
            }
            if(outCount != nOutputNodes[this.type]){
                return false;
            }
            return true;
        }

        //To String, does not necessarily show existing theoretical neighbor nodes, does not adjust if type/rotation/active state change without existing constructor
        public override string ToString()
        {
            return "Triangle, type "+type+" value "+value+" rotated "+rotation+" at {"+xtri+","+ytri+"} with activity of "+active;
        }
    }

}

/*
 * Generates random grid maps by digging. Each method returns an int[x][y] board where 1 is open
 * floor and 0 is wall, and keeps carving until the percentage counted as dug reaches a target.
 * make() digs a maze two cells per step on odd coordinates, and make3() does the same without
 * keeping to odd cells. make2() runs make() and then grows random walks from dug cells until a
 * higher target is met. The outer ring of cells is never carved.
 */
using UnityEngine;

public class tip_AutoMero {
    Random rand = new Random();

    public tip_AutoMero(){
    }

//幅　高さ　面積%
        public int[][] make(int x,int y,int d){ //穴掘りで幅x,高さy,占有率dの２次元配列を返す
                 //0は障害物1は部屋を示します
                 int[][] board=Etc.newInt(x, y);

                 int width=x/2;
                 int height=y/2;
                 int[] dx={0, -2, 0, 2};  //４方向
                 int[] dy={2, 0, -2, 0};  //４方向
                 int[] xd={ 0, -1, 0, 1 };  //方向転換
                 int[] yd={  1, 0, -1, 0 };  //方向転換
                 int count=0;

                 // Moves the start to an odd cell (a width of 21 gives 10, then 11). With steps of
                 // 2, every visited cell then has odd coordinates.
                 if(width%2==0){width++;};//アンカーの為
                 if(height%2==0){height++;}; //アンカーの為

                 while(true){

                         int d1 = Mathf.Abs(rand.nextInt() % 4);    //0以上4未満乱数
                         int ws=width+dx[d1];
                         int hs=height+dy[d1];
                         // The target is two cells away, and the cell in between (via xd, yd) is
                         // opened along with it, so count grows by 2.
                         if(ws>0 && ws<x-1 && hs>0 && hs<y-1){ //ワクの外でない？
                                 if(board[ws][hs]>0){ //既に通った
                                         // A rare hit opens only the cell between the current cell
                                         // and an already dug target, joining two passages. count
                                         // grows by 1 even if that cell was already open.
                                         if(Mathf.Abs(rand.nextInt() %1000)==0){  //たまにリトライ
                                                     count++;
                                                     board[width+xd[d1]][height+yd[d1]]=1;
                                         }else{//違う場所に移動
                                                 // Otherwise, jump to a random dug cell with odd
                                                 // coordinates and keep digging from there; bumping a
                                                 // coordinate to odd never takes it past x-2 or y-2.
                                                 while(true){
                                                         //幅1以上x-2未満乱数
                                                         width = Mathf.Abs(rand.nextInt() % (x - 2)) + 1;
                                                         //高さ1以上y-2未満乱数
                                                         height = Mathf.Abs(rand.nextInt() % (y - 2)) + 1;
                                                         if(width<x-2 && width % 2 == 0){  width++; };
                                                         if(height<y-2 && height % 2 == 0){  height++; };

                                                         if(board[width][height]==1 && width%2==1 && height%2==1){break;}
                                                 }
                                         }
                                 }
                                 else{
                                         count+=2;
                                         board[ws][hs]=1;
                                         board[width+xd[d1]][height+yd[d1]]=1;
                                         width=ws;
                                         height=hs;
                                 }
                         }
                 // Integer percentage of the whole board. For 21x21 and d 30, a count of 132 gives
                 // 13200/441 = 29 and 133 gives 30, so digging stops at 133. count tracks steps,
                 // not distinct open cells.
                 if((count*100)/(x*y)>=d){
                         break;
                 };
       }
        return board ;
    }

    public int[][] make2(int x, int y, int d, int dd, int roomSize)
    {//穴掘りで幅x,高さy,最低占有率dの2次元配列を返す、ルーム作成完了の占有率ddを加えている
        // dd is extra coverage on top of d: d 30 and dd 20 add rooms until 50 percent.
        dd += d;
        int[][] board = make(x, y, d);//まず足りない分は穴掘りで作る
        // Unlike make(), this counts distinct open cells.
        int count = 0;
        for (int i = 0; i < x; i++)
        {
            for (int j = 0; j < y; j++)
            {
                if (board[i][j] == 1)
                    count++;
            }
        }
        int h = 0;
        int w = 0;
        int rnd = 0;

        int[] xd = { 0, -1, 0, 1 };//ルーム化するときの方向
        int[] yd = { 1, 0, -1, 0 };//ルーム化するときの方向
        while ((count * 100) / (x * y) < dd)
        {//そして最低占有率ddになるまで足りない分はルーム化する
            while (true)
            {
                // h indexes the x dimension and w the y dimension. The walk must start on a cell
                // that is already open.
                h = 1 + UnityEngine.Mathf.Abs(rand.nextInt() % (x - 1));
                w = 1 + UnityEngine.Mathf.Abs(rand.nextInt() % (y - 1));
                if (board[h][w] == 1)
                {
                    break;
                }
            }
            // The walk continues while the absolute value of rand % 100 is below roomSize, so
            // larger values allow longer walks, and a roomSize of 100 or more never ends the walk.
            // Steps that would reach the outer ring are skipped, and each accepted step adds 1 to
            // count even on an already open cell.
            while (UnityEngine.Mathf.Abs(rand.nextInt() % 100)<roomSize)
            {

                rnd = Mathf.Abs(rand.nextInt() % 4);    //0以上4未満乱数
                int nx = h + xd[rnd];
                int ny = w + yd[rnd];
                if (nx > 0 && nx < x - 1 && ny > 0 && ny < y - 1)
                {
                    board[nx][ny] = 1;
                    h = nx;
                    w = ny;
                    count++;
                }
            }
        }
        return board;
    }

    /// <summary>
    /// Same digging as make(), but it starts at the exact centre without adjusting to odd and jumps
    /// to any dug cell, so passages are not kept to an odd grid.
    /// </summary>
    public int[][] make3(int x, int y, int d)
    {
        int[][] board = Etc.newInt(x, y);
        //0は障害物1は部屋を示します
        int width = x / 2;
        int height = y / 2;
        int[] dx = { 0, -2, 0, 2 };  //４方向
        int[] dy = { 2, 0, -2, 0 };  //４方向
        int[] xd = { 0, -1, 0, 1 };  //方向転換
        int[] yd = { 1, 0, -1, 0 };  //方向転換
        int count = 0;

        while (true)
        {

            int d1 = Mathf.Abs(rand.nextInt() % 4);    //0以上4未満乱数
            int ws = width + dx[d1];
            int hs = height + dy[d1];
            if (ws > 0 && ws < x - 1 && hs > 0 && hs < y - 1)
            { //ワクの外でない？
                if (board[ws][hs] > 0)
                { //既に通った
                    if (Mathf.Abs(rand.nextInt() % 1000) == 0)
                    {  //たまにリトライ
                        count++;
                        board[width + xd[d1]][height + yd[d1]] = 1;
                    }
                    else
                    {//違う場所に移動
                        while (true)
                        {
                            //幅1以上x-2未満乱数
                            width = Mathf.Abs(rand.nextInt() % (x - 2)) + 1;
                            //高さ1以上y-2未満乱数
                            height = Mathf.Abs(rand.nextInt() % (y - 2)) + 1;
                            if (board[width][height] == 1)
                            {
                                break;
                            }
                        }
                    }
                }
                else
                {
                    count += 2;
                    board[ws][hs] = 1;
                    board[width + xd[d1]][height + yd[d1]] = 1;
                    width = ws;
                    height = hs;
                }
            }
            if ((count * 100) / (x * y) >= d)
            {
                break;
            }
            ;
        }
        return board;
    }
}

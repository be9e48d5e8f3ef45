/*
 * Animates one image on a WPF canvas through a life cycle. It appears at a random point away from
 * the centre, grows, drifts to near the centre and stays there as counted on target; a click makes
 * it shrink back to where it started, after which it is removed. Start records the canvas size,
 * places and possibly mirrors the image, and hooks the storyboard's Completed event to step action
 * to the next EnumAction value and call Action. Start also hooks a click to jump to Kill. Action
 * rebuilds the one shared storyboard for the current step. The owning ObjectsToTarget serves both
 * as lock and as holder of the object list and the on-target counter, which Eat raises and End
 * lowers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Module.Tasks.TaskMoveToCenter
{
    /// <summary>
    /// 有遇到目标后会消失的物体类.
    /// </summary>
    public class ObjectToTarget
    {

        #region public 变量

        /// <summary>
        /// 物体的等级.
        /// </summary>
        public int level = 1;

        /// <summary>
        /// 要显示的图片.
        /// </summary>
        public Image image = new Image()
        {
            Width = 10,
            Height = 10,
            Stretch = Stretch.Uniform
        };

        /// <summary>
        /// 动画控制显示.
        /// </summary>
        public Storyboard storyboard = new Storyboard();

        /// <summary>
        /// 宽度的动画.
        /// </summary>
        public DoubleAnimation animationSizeX = new DoubleAnimation();

        /// <summary>
        /// 高度的动画.
        /// </summary>
        public DoubleAnimation animationSizeY = new DoubleAnimation();

        /// <summary>
        /// 横坐标的移动动画.
        /// </summary>
        public DoubleAnimation animationPositionX = new DoubleAnimation();

        /// <summary>
        /// 纵坐标的移动动画.
        /// </summary>
        public DoubleAnimation animationPositionY = new DoubleAnimation();

        /// <summary>
        /// 确定图片的大小.
        /// </summary>
        public int velikost = 100;

        /// <summary>
        /// 动作类型.
        /// </summary>
        public enum EnumAction
        {
            /// <summary>
            /// 无动作
            /// </summary>
            None,

            /// <summary>
            /// 开始生长入场.
            /// </summary>
            Grow,

            /// <summary>
            /// 向中心移动.
            /// </summary>
            Move,

            /// <summary>
            /// 遇到目标.
            /// </summary>
            Eat,

            /// <summary>
            /// 被杀死：缩小并回到出生点.
            /// </summary>
            Kill,

            /// <summary>
            /// 结束.
            /// </summary>
            End
        }

        #endregion

        //随机数.

        Random random = new Random();

        /// <summary>
        /// 开始主动移动.
        /// </summary>
        public void Start(int canvasWidth, int canvasHeight)
        {
            //确定了图标大小，确定画布大小，随机开始点：
            canvasSize.X = canvasWidth;
            // The stored size is reused later by Move to aim at the centre, so it must be the size
            // of the canvas the image is placed on.
            canvasSize.Y = canvasHeight;

            //随机坐标.
            double distance = 0;
            // Retries until the point lies at least 0.35 of the canvas height from the centre.
            // Example: on an 800x600 canvas the limit is 210, so (420, 330), about 32 from the
            // centre, is rejected. A canvas not larger than 100 plus the image size (or not yet
            // laid out) gives 100 in that direction.
            do
            {
                startPosition.X = random.Next(100, Math.Max(100, (int)(canvasSize.X - image.Width)));
                startPosition.Y = random.Next(100, Math.Max(100, (int)(canvasSize.Y - image.Height)));
                distance = Math.Sqrt((startPosition.X - canvasSize.X / 2) * (startPosition.X - canvasSize.X / 2) + (startPosition.Y - canvasSize.Y / 2) * (startPosition.Y - canvasSize.Y / 2));
            } while (distance < canvasSize.Y / 2 * 0.7);

            // These base values are what Grow shows the image at and the point Kill later animates
            // back to.
            image.SetValue(Canvas.LeftProperty, startPosition.X);
            image.SetValue(Canvas.TopProperty, startPosition.Y);

            //在左半边时水平翻转图片.
            if (startPosition.X < canvasWidth / 2)
            {
                image.LayoutTransform = new ScaleTransform()
                {
                    ScaleX = -1,
                    CenterX = 0.5
                };
            }

            // Stepping by one relies on the enum order: Grow completes into Move, Move into Eat,
            // and Kill into End. Reordering EnumAction would change this chain. Each call of Start
            // adds another handler.
            storyboard.Completed += (sender, e) =>
            {
                //完成当前动作，进入下一个动作.
                action = action + 1;
                Action();
            };

            //发起生长动作.
            action = EnumAction.Grow;
            // Grow reads canvas.ActualWidth and ActualHeight, so canvas must be assigned and laid
            // out before Start.
            Action();

            //绑定杀死动作事件
            image.MouseLeftButtonDown += (sender, e) =>
            {
                // A click jumps straight to Kill from whatever step is running, including during
                // Grow, during Move or while sitting in Eat.
                action = EnumAction.Kill;
                Action();
            };
        }

        /// <summary>
        /// 动作控制.
        /// </summary>
        public void Action()
        {
            switch (action)
            {
                // The size shrinks as level rises and uses integer division. Example: on an
                // 800x600 canvas, level 1 gives 600 / 6 = 100 and level 4 gives 600 / 9 = 66.
                case EnumAction.Grow: //开始生长动作.

                    //按画布大小和等级确定图片大小.
                    velikost = (int)Math.Min(canvas.ActualWidth, canvas.ActualHeight) / (5 + level);

                    //改变宽度和长度.
                    animationSizeX.To = animationSizeY.To = velikost;

                    //时长.
                    animationSizeX.Duration = animationSizeY.Duration = storyboard.Duration = TimeSpan.FromMilliseconds(1000);

                    //动画变化.
                    var easing = new ElasticEase() { EasingMode = EasingMode.EaseOut, Oscillations = 3, Springiness = 8 };
                    // The elastic ease overshoots and wobbles three times before settling on the
                    // final size.
                    animationSizeX.EasingFunction = animationSizeY.EasingFunction = easing;

                    //动画组件.
                    Storyboard.SetTarget(storyboard, image);

                    //动画属性.
                    Storyboard.SetTargetProperty(animationSizeX, new PropertyPath("Width"));
                    // The image target was set on the storyboard itself, so every child animation
                    // inherits it, including those that Move and Kill add later. Only the property
                    // paths are set per animation.
                    Storyboard.SetTargetProperty(animationSizeY, new PropertyPath("Height"));

                    //确定生长.
                    storyboard.Children.Add(animationSizeX);
                    storyboard.Children.Add(animationSizeY);

                    // When this one-second growth finishes, Completed advances to Move.
                    storyboard.Begin();
                    break;

                // Stopping drops the grown size that the storyboard held, so the size is written
                // back as a local value before the animations are swapped.
                case EnumAction.Move: //开始移动动作.

                    //先把以前的结束.
                    storyboard.Stop();

                    //横纵统一.
                    image.Width = image.Height = velikost;

                    //目标为画布中心附近的随机位置.
                    animationPositionX.To = canvasSize.X / 2 - image.ActualWidth / 2 + random.Next(50) - 20;
                    // Each target is the centre less half the image, plus random.Next(50) - 20, an
                    // offset from -20 to 29. On a 600-high canvas with a 100 image, Top ends
                    // between 230 and 279.
                    animationPositionY.To = canvasSize.Y / 2 - image.ActualHeight / 2 + random.Next(50) - 20;

                    //动画和位移.
                    animationPositionX.Duration = animationPositionY.Duration = storyboard.Duration = TimeSpan.FromMilliseconds(10000f / ((level + 1) * 0.5f));

                    //取消size的动画
                    animationSizeX.EasingFunction = animationSizeY.EasingFunction = null;

                    // The duration falls as level rises: level 1 gives 10000 / 1 = 10000 ms and
                    // level 3 gives 10000 / 2 = 5000 ms. The bounce ease makes the image hop twice
                    // on arrival.
                    var easingPosition = new BounceEase() { EasingMode = EasingMode.EaseOut, Bounces = 2, Bounciness = 6 };
                    animationPositionX.EasingFunction = animationPositionY.EasingFunction = easingPosition;

                    //属性.
                    Storyboard.SetTargetProperty(animationPositionX, new PropertyPath("(Canvas.Left)"));
                    Storyboard.SetTargetProperty(animationPositionY, new PropertyPath("(Canvas.Top)"));

                    //移动.
                    storyboard.Children.Clear();

                    // Clearing first keeps the size animations from replaying. When this run
                    // completes, Completed advances to Eat.
                    storyboard.Children.Add(animationPositionX);
                    storyboard.Children.Add(animationPositionY);

                    storyboard.Begin();
                    break;

                case EnumAction.Eat: //成功遇到目标.

                    // GetValue returns the current animated position. Stopping would snap Left and
                    // Top back to the start point, so the captured values are written back as
                    // local values to hold the image where it stopped.
                    var left = (double)image.GetValue(Canvas.LeftProperty);
                    var top = (double)image.GetValue(Canvas.TopProperty);

                    //先把以前的结束
                    storyboard.Stop();

                    image.SetValue(Canvas.LeftProperty, left);
                    image.SetValue(Canvas.TopProperty, top);

                    //要加的只有成功运行的onTargetCount
                    lock (objects)
                    {
                        // The counter is shared by all objects, so it is changed only under the
                        // collection lock. onTarget marks that this object was counted, so End
                        // takes back exactly its own count.
                        objects.onTargetCount++;
                        onTarget = true;
                    }

                    // No storyboard runs now: the object sits on the target, costing points on
                    // every check, until a click sends it to Kill.
                    break;

                // Kill can be reached from any step, so the current position is captured and
                // frozen the same way Eat does before the new animations start from there.
                case EnumAction.Kill: //被点击了，要销毁.

                    try
                    {
                        left = (double)image.GetValue(Canvas.LeftProperty);
                        top = (double)image.GetValue(Canvas.TopProperty);

                        //结束正常移动.
                        storyboard.Stop();

                        image.SetValue(Canvas.LeftProperty, left);
                        image.SetValue(Canvas.TopProperty, top);

                        //先确定缩小.
                        animationSizeX.To = animationSizeY.To = 1;

                        //向原出生点移动.
                        animationPositionX.To = startPosition.X;
                        // The image shrinks to 1 pixel while returning to its own start point, and
                        // all four animations share the 500 ms below.
                        animationPositionY.To = startPosition.Y;

                        //时长统一.
                        animationSizeX.Duration = animationSizeY.Duration = animationPositionX.Duration = animationPositionY.Duration = storyboard.Duration = TimeSpan.FromMilliseconds(500);

                        //缩小的动态.
                        var easingSize = new BounceEase() { EasingMode = EasingMode.EaseIn, Bounces = 1, Bounciness = 2 };
                        // The size bounces once and then collapses; the position eases out along a
                        // circular curve.
                        animationSizeX.EasingFunction = animationSizeY.EasingFunction = easingSize;

                        //位移回到出生点的动态.
                        var easingPosition1 = new CircleEase() { EasingMode = EasingMode.EaseOut };
                        animationPositionX.EasingFunction = animationPositionY.EasingFunction = easingPosition1;

                        //重新组合动画.
                        storyboard.Children.Clear();

                        // All four animations run together. When they complete, Completed advances
                        // to End.
                        storyboard.Children.Add(animationSizeX);
                        storyboard.Children.Add(animationSizeY);

                        storyboard.Children.Add(animationPositionX);
                        storyboard.Children.Add(animationPositionY);

                        storyboard.Begin();
                    }
                    catch (Exception)
                    {
                        // If setting up the shrink fails, the image is taken off the canvas
                        // directly, and any error from that removal is ignored.
                        try
                        {
                            canvas?.Children.Remove(image);
                        }
                        catch
                        {

                        }
                    }

                    break;

                // End is reached when the Kill storyboard completes.
                case EnumAction.End: //结束，从画布上移除.

                    storyboard.Stop();

                    // The Contains check means that repeating End, or running it for an object not
                    // in the list, changes nothing. The counter is lowered only for an object that
                    // counted itself in Eat, and never below zero.
                    lock (objects)
                    {
                        if (objects.objects.Contains(this))
                        {
                            //移除.然后补数.
                            objects.objects.Remove(this);

                            if (onTarget && objects.onTargetCount > 0)
                            {
                                objects.onTargetCount--;
                            }
                        }
                    }

                    try
                    {
                        // The null-conditional call skips removal when no canvas was assigned, and
                        // removal errors are swallowed so End still finishes.
                        canvas?.Children.Remove(image);
                    }
                    catch
                    {

                    }

                    break;
            }
        }

        /// <summary>
        /// 所属的物体集合，同时作为锁.
        /// </summary>
        public ObjectsToTarget objects;

        /// <summary>
        /// 物体出生的画布.
        /// </summary>
        public Canvas canvas;

        /// <summary>
        /// 动作.
        /// </summary>
        public EnumAction action = EnumAction.None;

        /// <summary>
        /// 已到达目标，计入 onTargetCount.
        /// </summary>
        private bool onTarget;

        /// <summary>
        /// 画布的大小.
        /// </summary>
        private Point canvasSize = new Point();

        /// <summary>
        /// 随机位置.
        /// </summary>
        private Point startPosition = new Point();
    }
}
